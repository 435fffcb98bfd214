/*
 * Tracks which Discovery assets the player has found and rewards each one once. Init loads every
 * Discovery under the "Discoveries" resources folder into a lookup keyed by asset name, and
 * GetDiscovery reads from that lookup. PlayerDiscovered shows a crew message, plays a sound and
 * adds research points, then records the asset name. Both collections are static, so they are
 * shared by all manager instances.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Discovery", menuName = "Discovery")]
public class Discovery : ScriptableObject {
	public string discoveryName;
	[TextArea(2,6)]
	public string description;
	public int researchPoints;
}
public class DiscoveryManager : Manager<DiscoveryManager> {

	/// <summary>
	/// Filled only by the first Init, so GetDiscovery depends on Init having run.
	/// </summary>
	static Dictionary<string,Discovery> discoveryLookUp;

	static HashSet<string> playerDiscoveries = new HashSet<string>();

	public static void PlayerDiscovered (Discovery discovery) {
		if (discovery == null) {
			return;
		}
		if (playerDiscoveries.Contains ( discovery.name)) {
			return;
		}

		UIManager.CrewMessage = new CrewMessage ("Discovery: "+discovery.discoveryName,discovery.description,Crew.SCIENCE_OFFICER,8,null,discovery.researchPoints + " Research Points");

		SoundManager.PlayUI (UISound.DISCOVERY);

		Player.ResearchPoints += discovery.researchPoints;

		// The name is recorded only after the reward is given. It uses the asset name rather than
		// discoveryName, which is what the Contains check above tests, so a repeat call gives no
		// second reward.
		playerDiscoveries.Add (discovery.name);
	}

	public static Discovery GetDiscovery(string id) {
		Discovery discovery = null;
		discoveryLookUp.TryGetValue (id, out discovery);
		return discovery;
	}

	public static bool HasPlayerDiscovered ( Discovery discovery ) {
		return playerDiscoveries.Contains (discovery.name); 
	}

	public override void Init () {
		base.Init ();
		if (discoveryLookUp == null) {
			
			discoveryLookUp = new Dictionary<string, Discovery> ();

			Object[] objs = Resources.LoadAll ("Discoveries", typeof(Discovery));
			foreach (Object o in objs ) {
				Discovery dis = (Discovery)o;
				discoveryLookUp [dis.name] = dis;
			}

			Debug.Log ("Loaded "+ discoveryLookUp.Count + " discoveries");
		}
	}
}
