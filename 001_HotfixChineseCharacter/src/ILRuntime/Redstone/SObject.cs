/*
 * Base disposal lifecycle: Dispose returns at once on a destroyed object, otherwise runs the
 * prepare phase at most once, sets Destroyed, then calls the before, main and after dispose hooks.
 * Each instance takes an id from SECSLimiter when constructed.
 */
namespace ILRuntime.Redstone
{
    public abstract class SObject : ISObject, System.IDisposable
    {
        public int __instanceId__ = SECSLimiter.GetInstanceID();
        protected bool prepareDisposed;

        public bool Destroyed { get; protected set; }

        public virtual void Dispose()
        {
            if (Destroyed)
                return;

            PrepareDispose();
            
            Destroyed = true;
            BeforeOnDispose();
            OnDispose();
            AfterOnDispose();
        }

        public virtual void PrepareDispose()
        {
            if (prepareDisposed)
                return;

            // prepareDisposed is set in finally, so the prepare hooks never run twice even if one
            // throws.
            try
            {
                BeforeOnPrepareDispose();
                OnPrepareDispose();
                AfterOnPrepareDispose();
            }
            finally
            {
                prepareDisposed = true;
            }
        }

        protected virtual void BeforeOnPrepareDispose()
        {
        }

        protected virtual void OnPrepareDispose()
        {
        }

        protected virtual void AfterOnPrepareDispose()
        {
        }
        
        protected virtual void BeforeOnDispose()
        {
        }

        protected abstract void OnDispose();

        protected virtual void AfterOnDispose()
        {
        }
    }
}
