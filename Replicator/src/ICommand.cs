/*
 * Contract for commands: a Skippable flag and a StringBinder-to-Instructor mapping.
 */
namespace Replicator
{
    public interface ICommand
    {
        bool Skippable { get; }

        Instructor Mapping(StringBinder binder);
    }
}
