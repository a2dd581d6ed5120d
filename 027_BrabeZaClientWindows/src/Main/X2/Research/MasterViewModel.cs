/*
 * Conductor holding a single ChildViewModel: Activate yields a coroutine result that creates a
 * child, and ActivateExplicitly toggles between a fresh child and none.
 */
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.Main.X2.Research {
    public class MasterViewModel : Conductor<ChildViewModel> {
        public IResult<IScreen> Activate() {
            return new DelegateResult<IScreen>(() => new ChildViewModel());
        }

        public void ActivateExplicitly() {
            if (ActiveItem != null) {
                this.ActivateItem(null);
            } else {
                this.ActivateItem(new ChildViewModel());
            }
        }
    }
}
