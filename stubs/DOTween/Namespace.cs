// Stand-in for DOTween (DG.Tweening): the game names the namespace in using lines and uses nothing from it.
namespace DG.Tweening
{
    internal static class Namespace { }
}
