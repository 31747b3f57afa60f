/*
 * Declares IGameItem, an interface with no members.
 */
namespace PelbeLor.Library.Unity {
	public interface IGameItem {
	}
}
