/// <summary>
/// Abstracts a platform check of whether location permission has been granted.
/// </summary>
public interface IPlatformUtilities
{
    bool IsLocationPermissionGranted();
}
