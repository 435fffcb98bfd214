// Stand-in for the PixelCrushers namespace (Dialogue System's common tools): only named in a using, so it holds one empty type.
namespace PixelCrushers
{
    public static class Tools
    {
    }
}
