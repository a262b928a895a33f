/*
 * Declares three character kinds in the AILab namespace, numbered from zero in order.
 */
namespace AILab
{
    public enum CharacterType
    {
        NongTinh,
        VuiVe,
        TramTinh
    }
}
