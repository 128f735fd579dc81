/*
 * Base for one migration step: its target version, a flag, and its work.
 */
namespace Assets.Scripts.Business.Migration
{
    public abstract class MigrationTask
    {
        public abstract bool SetVersion { get; }
        public abstract int DbVersion { get; }

        protected internal abstract void DoWork();
    }
}
