namespace BrireTor.Common.Win
{
    /// <summary>
    /// Whether the product is registered, or how its trial stands.
    /// </summary>
    public class RegistrationInfo
    {
        public bool IsRegistered { get; set; }

        public int TrialDaysLeft { get; set; }

        public bool IsTrialExpired
        {
            get { return TrialDaysLeft <= 0; }
        }

        public bool IsTrial
        {
            // Registration wins over the clock: a registered product is never a trial, even with
            // days left.
            get { return !IsRegistered && !IsTrialExpired; }
        }
    }
}
