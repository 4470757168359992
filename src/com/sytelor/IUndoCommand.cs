/*
 * Contract for commands exposing Excute and Undo, neither returning a value.
 */
namespace com.sytelor
{
    public interface IUndoCommand
    {
        void Excute();
        void Undo();
    }
}
