/*
 * Migration step to version 3 that normalises stored credentials, turning empty user names, and
 * passwords that are empty or equal one fixed value, into null before saving the configuration.
 */
namespace Assets.Scripts.Business.Migration
{
    internal class MigrationToV03 : MigrationTask
    {
        public override bool SetVersion
        {
            get { return true; }
        }

        public override int DbVersion
        {
            get { return 3; }
        }

        protected internal override void DoWork()
        {
            var credentials = ValvatroBusiness.Instance.Configuration.Credentials;
            // With no credentials at all the step returns without saving.
            if (credentials == null)
            {
                return;
            }

            foreach (var credential in credentials)
            {
                if (string.IsNullOrEmpty(credential.Value.User))
                {
                    credential.Value.User = null;
                }

                // Only properties of each value change, not the collection itself, so editing
                // inside the foreach is allowed.
                if (string.IsNullOrEmpty(credential.Value.CryptedPassword) || credential.Value.CryptedPassword == "RKq7+6j7504WnWWdZVjzfR==")
                {
                    credential.Value.CryptedPassword = null;
                }
            }

            ValvatroBusiness.Instance.SaveConfiguration();
        }
    }
}
