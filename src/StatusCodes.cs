/*
 * Declares ten status codes; Online comes first, valued 0, so it is the default.
 */
namespace CygnusAddIn {
    public enum StatusCodes {
        Online,
        NoSettings,
        ServerUnavailable,
        InvalidUser,
        InvalidPassword,
        NoDevice,
        DeviceInUse,
        NoLicense,
        UnknownError,
        Offline
    }
}
