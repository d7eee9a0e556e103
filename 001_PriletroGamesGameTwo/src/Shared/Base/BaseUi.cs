/*
 * UI component base. Initialize guards against repeat calls, and Synchronize runs actions through
 * the context.
 */
namespace Priletro.Games.GameTwo.Shared.Base
{
    public abstract class BaseUi : BaseComponent
    {

        protected BaseUi()
        {
            
        }

        public override void Initialize(MainContext context)
        {
            if (IsInitialized)
            {
                return;
            }

            base.Initialize(context);
        }

        /// <summary>
        /// The context must be set, through Initialize, before this is called.
        /// </summary>
        protected void Synchronize(System.Action action)
        {
            Context.Synchronize(action);
        }
    }
}
