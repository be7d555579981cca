/*
 * Default ad partner. ShowBanner and ShowInterstitial return true, so in Ads's rotation loops a
 * partner that does not override them counts as a success and stops the search.
 */
using UnityEngine;

// Base class for establishing face of ad service
// Inherit from this class, add the child class to Ads class in Ads.Init
// Called by Ads class in ShowBottomBanner, ShowInterstitial functions.
public class AdsBase : MonoBehaviour
{
    public virtual void Init() { }
    public virtual bool ShowBanner() { return true; }
    public virtual void HideBanner() { }
    public virtual bool IsBannerVisible { get { return false; } }
    public virtual void CacheInterstitial() { }
    public virtual bool ShowInterstitial() { return true; }
}
