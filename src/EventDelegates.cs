/*
 * Declares a delegate handed the current TelephonyFeatures mask.
 */
namespace CygnusAddIn {
    using RPApi;
    internal delegate void EnableCommandsEvent(TelephonyFeatures currentMask);
}
