/*
 * Single-method contract for anything that can be reset via Reset.
 */
namespace InspectionAndroid.Interfaces
{
    public interface IReset
    {
        void Reset();
    }
}
