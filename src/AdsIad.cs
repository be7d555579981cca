/// <summary>
/// Ad partner that overrides nothing, so it keeps every AdsBase default.
/// </summary>
public class AdsIad : AdsBase 
{
}
