/*
 * Area names matched by ToString against child objects of the room's mesh root.
 */
namespace com.sytelor
{
    public enum PavingAreaType
    {
        QBJQ,
        TPH,
        DPH,
        LDD,
        QHP,
        QLMZ,
        QYX,
        QYXTop,
        QYXBottom
    }
}
