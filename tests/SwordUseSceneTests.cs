// scratch
using System;
using System.Reflection;
using GameServer;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class SwordUseSceneTests
{
	readonly ITestOutputHelper output;
	public SwordUseSceneTests(ITestOutputHelper output) { this.output = output; }

	static State StateOf(Server server)
	{
		return (State)typeof(Server).GetField("state", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(server);
	}

	static Server Begin(int nSwordID, int nDuration)
	{
		Server server = Play.Begin(null);
		State state = StateOf(server);
		Account me = state.GetAccount(UserInfoManager.GetInstance.szUDID);
		me.listInventory.Add(new Inventory { ID = state.nNextInventoryID++, nSwordID = nSwordID, nSwordDuration = nDuration });
		EngineHost.LoadScene("MenuScene");
		Program.Settle();
		return server;
	}

	[Fact]
	public void Scratch()
	{
		Begin(7, 50);
		Play.Tap("DungeonListBtn");
		Play.Tap("1/StartBtn");
		output.WriteLine(EngineHost.CurrentScene);
		for (int k = 0; k < 60; k++) { EngineHost.Step(); GameObject wg = GameObject.Find("WeaponGroup"); output.WriteLine(k + " wg=" + wg.transform.position + " axe=" + wg.transform.GetChild(0).localPosition + " n=" + wg.transform.childCount + " first=" + wg.transform.GetChild(0).name); }
		for (int i = 0; i < 0; i++)
		{
			EngineHost.Run(i > 6 && i < 12 ? 0.1f : 0.5f);
			GameObject p = GameObject.Find("Valkyrie");
			PCSatusManager pm = p.GetComponent<PCSatusManager>();
			string s = string.Format("t={0:F1} ts={1} px={2:F2} st={3} hp={4} ", i * 0.5f, Time.timeScale, p.transform.position.x, p.GetComponent<PCStatus>().CurrentPCStatus, pm.nCurrentPlayerHP);
			foreach (NPCStatusChanger n in UnityEngine.Object.FindObjectsOfType(typeof(NPCStatusChanger)))
				s += n.name + "(" + n.transform.position.x.ToString("F2") + "," + n.GetComponent<NPCStatus>().CurrentStatus + "," + n.nHP + ") ";
			RaycastHit hit; bool b = Physics.Raycast(p.transform.position, p.transform.position + new Vector3(20, 1f, 0), out hit);
			s += " ray=" + (b ? hit.transform.name + "@" + hit.distance.ToString("F2") : "none");
			if (b) s += " hitpos=" + hit.transform.position + " parent=" + (hit.transform.parent ? hit.transform.parent.name : "-") + " pp=" + (hit.transform.parent && hit.transform.parent.parent ? hit.transform.parent.parent.name : "-");
			s += " win=" + (GameObject.Find("WinPanel") != null) + " lose=" + (GameObject.Find("LosePanel") != null);
			s += " fx=" + (GameObject.Find("SparksHit0") != null) + "/" + (GameObject.Find("Blood0") != null);
			output.WriteLine(s);
		}
	}
}
