// Stand-in for Photon PUN: the view that RPCs are sent through and addressed to (by its view id), and the
// script base class that finds the view of its object.
using UnityEngine;

public class PhotonView : UnityEngine.MonoBehaviour
{
	public int viewID { get; set; }

	/// <summary>Calls the [PunRPC] method of that name on every PhotonView with this view id, for the targets asked.</summary>
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.RPC(this, methodName, target, parameters);
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}
