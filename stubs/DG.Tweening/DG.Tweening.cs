// Stand-in for the DOTween library's namespace: the scripts import it but use none of its members.
namespace DG.Tweening { }
