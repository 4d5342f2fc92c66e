// Stand-in for the DOTween package: the scripts import DG.Tweening but call nothing in it, so the namespace is empty.
namespace DG.Tweening
{
}
