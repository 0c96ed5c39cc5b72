/*
 * Five signal-strength grades, ordered from Weak (0) to Strong (4).
 */
namespace LorlaTo.Base.Enums
{
    public enum RssiType
    {
        Weak = 0,
        Poor = 1,
        Average = 2,
        Good = 3,
        Strong = 4
    }
}
