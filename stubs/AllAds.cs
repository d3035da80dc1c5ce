// Stand-in for the game's ad service: it shows no ads.
using UnityEngine;

public class AllAds : MonoBehaviour
{
    public static AllAds Instance;
    void Awake() { Instance = this; }
    public void hideBanner() { }
}
