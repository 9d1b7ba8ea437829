/*
 * Turns a string share outcome into an AN_PlusShareResult and passes it to the callback set by
 * AttachBuilderCallback.
 */
using UnityEngine;


public class AN_PlusShareListener :  MonoBehaviour {


	public delegate void PlusShareCallback (AN_PlusShareResult result);

	private static PlusShareCallback rp;

	/// <summary>
	/// Starts as a no-op so an outcome arriving before any attach does not throw.
	/// </summary>
	private  PlusShareCallback builderCallback = delegate(AN_PlusShareResult a) { return; };

	public void AttachBuilderCallback(AN_PlusShareListener.PlusShareCallback callback) {
		// Replaces any earlier callback, so only the latest one gets results.
		builderCallback = callback;
	}

	//--------------------------------------
	//  Social API Listener
	//--------------------------------------
	
	private void OnPlusShareCallback(string res) {
		// Accepts "true" or "false" in any case; other text throws FormatException.
		bool isSucceeded =  bool.Parse(res);
		
		
		AN_PlusShareResult result = new AN_PlusShareResult (isSucceeded);


		builderCallback (result);
	}


}
