/*
 * Generic component bases taking one to six typed arguments, each arity a separate class, so a
 * component derives from the one whose argument types it needs. SEntity.AddComp with matching type
 * parameters captures the arguments and later calls Assemble, which passes them to Awake.
 */
namespace ILRuntime.Redstone
{
    public abstract class SGComp<TArg0> : SCompBase
    {
        /// <summary>
        /// PreAssemble acts as a gate: when it returns false the arguments are dropped and Awake is
        /// not called. Every other arity follows the same pattern.
        /// </summary>
        public void Assemble(TArg0 arg0)
        {
            if (!PreAssemble()) return;
            Awake(arg0);
        }

        protected abstract void Awake(TArg0 arg0);
    }

    public abstract class SGComp<TArg0, TArg1> : SCompBase
    {
        public void Assemble(TArg0 arg0, TArg1 arg1)
        {
            if (!PreAssemble()) return;
            Awake(arg0, arg1);
        }

        protected abstract void Awake(TArg0 arg0, TArg1 arg1);
    }

    public abstract class SGComp<TArg0, TArg1, TArg2> : SCompBase
    {
        public void Assemble(TArg0 arg0, TArg1 arg1, TArg2 arg2)
        {
            if (!PreAssemble()) return;
            Awake(arg0, arg1, arg2);
        }

        protected abstract void Awake(TArg0 arg0, TArg1 arg1, TArg2 arg2);
    }

    public abstract class SGComp<TArg0, TArg1, TArg2, TArg3> : SCompBase
    {
        public void Assemble(TArg0 arg0, TArg1 arg1, TArg2 arg2, TArg3 arg3)
        {
            if (!PreAssemble()) return;
            Awake(arg0, arg1, arg2, arg3);
        }

        protected abstract void Awake(TArg0 arg0, TArg1 arg1, TArg2 arg2, TArg3 arg3);
    }

    public abstract class SGComp<TArg0, TArg1, TArg2, TArg3, TArg4> : SCompBase
    {
        public void Assemble(TArg0 arg0, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4)
        {
            if (!PreAssemble()) return;
            Awake(arg0, arg1, arg2, arg3, arg4);
        }

        protected abstract void Awake(TArg0 arg0, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4);
    }

    public abstract class SGComp<TArg0, TArg1, TArg2, TArg3, TArg4, TArg5> : SCompBase
    {
        public void Assemble(TArg0 arg0, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, TArg5 arg5)
        {
            if (!PreAssemble()) return;
            Awake(arg0, arg1, arg2, arg3, arg4, arg5);
        }

        protected abstract void Awake(TArg0 arg0, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, TArg5 arg5);
    }
}
