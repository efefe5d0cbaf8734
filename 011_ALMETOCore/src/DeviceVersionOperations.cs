/*
 * Decides whether a device model and version meet one condition: device None on either side
 * matches any device, and each version bound or pre-release filter applies only when it is given
 * and a version is known.
 */
using Semver;

namespace ALMETO.Core
{
    public static class DeviceVersionOperations
    {
        public static bool IsValid(AlmetoDevice mapaDevice, SemVersion mapaVersion, AlmetoDevice device, string minVersion = null, string maxVersion = null, string preRealeaseDeveConter = null) =>
            (device == AlmetoDevice.None || mapaDevice == AlmetoDevice.None || device == mapaDevice) // device specific?
                    && (minVersion == null || mapaVersion == null || SemVersion.Parse(minVersion, SemVersionStyles.Any).ComparePrecedenceTo(mapaVersion) <= 0) //min version
                    && (maxVersion == null || mapaVersion == null || SemVersion.Parse(maxVersion, SemVersionStyles.Any).ComparePrecedenceTo(mapaVersion) >= 0) // max version
                    && (preRealeaseDeveConter == null || mapaVersion == null || mapaVersion.Prerelease.Contains(preRealeaseDeveConter));// pre release contains  dev
    }
}
