/*
 * Parses a string share result as a boolean and hands it, wrapped in AN_PlusShareResult, to the
 * last attached callback.
 */
using UnityEngine;

public class AN_PlusShareListener : MonoBehaviour {

	public delegate void PlusShareCallback(AN_PlusShareResult result);

	/// <summary>
	/// Starts empty, so results arriving before any callback is attached are dropped.
	/// </summary>
	PlusShareCallback builderCallback = delegate {};

	public void AttachBuilderCallback(PlusShareCallback callback){
		// Replaces any earlier callback rather than adding to it.
		this.builderCallback = callback;
	}

	private void OnPlusShareCallback(string res)  {
		// Accepts only "true" or "false" in any letter case, and throws otherwise.
		bool isShared = bool.Parse(res);
		AN_PlusShareResult result = new AN_PlusShareResult (isShared);
		builderCallback (result);
	}
}
