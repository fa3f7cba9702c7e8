// Stand-in for the example class of an outside internet-reachability asset: the internet is there
// while the engine stand-in says it is reachable.
using UnityEngine;

public class SkeletonIRVExample
{
    public static bool HasInternet() => Application.internetReachability != NetworkReachability.NotReachable;
}
