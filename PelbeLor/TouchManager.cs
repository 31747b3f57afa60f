/*
 * Holds one global flag, which TouchUtility checks before it passes presses on.
 */
using PelbeLor.Library.Unity;

namespace PelbeLor {
	public class TouchManager : TMonoSingleton<TouchManager> {
		public bool isTouchEnabled = true;

		public override void Initialize() {
		}
	}
}
