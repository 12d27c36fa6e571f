/*
 * Declares the commit, revert and change-check operations that the report detail models implement.
 */
namespace TELNORO.Mobile.Inspection.Models
{
    public interface IInputManager
    {
        void Commit();
        void Revert();
        bool HasChanges();
    }
}
