/*
 * Registration states are distinct bit flags that can be combined with bitwise OR.
 */
namespace Prism.Setup.UX.ViewModel
{
    public enum RegistrationState
    {
        None        = 0x000,
        Summary     = 0x001,
        SignIn      = 0x002,
        NewUser     = 0x004,
        SerialNumber= 0x008,
        FireWalled  = 0x010,
        /// <summary>
        /// Equals 0x01F, with every flag above set.
        /// </summary>
        All         = Summary|SignIn|NewUser|SerialNumber|FireWalled
    }
}
