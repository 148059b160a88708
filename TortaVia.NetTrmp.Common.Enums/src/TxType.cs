/*
 * Question-type codes 592 to 594 are consecutive, and no member covers any other value.
 */
namespace TortaVia.NetTrmp.Common.Enums
{
    public enum TxType
    {
        BoolChoose = 592,
        SingleChoose = 593,
        Multihoose = 594

    }
}
