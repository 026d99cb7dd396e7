// Stand-in for Photon PUN 1.x's PhotonView and Photon.MonoBehaviour (Photon is not available here): network identity of a GameObject; RPCs go through the in-process stand-in.
using UnityEngine;

public class PhotonView : UnityEngine.MonoBehaviour
{
	[SerializeField] int viewIdField;
	[SerializeField] int instantiationIdField;

	/// <summary>Views built into a scene get a scene view ID, as the editor gives them.</summary>
	void Awake()
	{
		if (viewIdField == 0) viewIdField = PhotonNetwork.AllocateSceneViewID();
	}

	public int viewID { get { return viewIdField; } }

	internal int instantiationId { get { return instantiationIdField; } }

	internal void SetIDs(int viewId, int instantiationId)
	{
		viewIdField = viewId;
		instantiationIdField = instantiationId;
	}

	public static PhotonView Get(Component component) { return component.GetComponent<PhotonView>(); }

	public static PhotonView Get(GameObject gameObj) { return gameObj.GetComponent<PhotonView>(); }

	/// <summary>Calls the [RPC] method of that name on this view's GameObject for the targets (see PhotonNetwork).</summary>
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.RPC(this, methodName, target, parameters);
	}
}

namespace Photon
{
	/// <summary>A MonoBehaviour with a photonView shortcut.</summary>
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return PhotonView.Get(this); } }
	}
}
