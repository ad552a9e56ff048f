/*
 * Defines a three-state orientation enum and an interface to query or force screen orientation.
 */
namespace ZalsaRia.Abstractions
{
    public enum DeviceOrientations
    {
        Undefined,
        Landscape,
        Portrait
    }

    public interface IDeviceOrientation
    {
        DeviceOrientations GetOrientation();
        void ForceLandscape();
        void ForcePortrait();
    }
}
