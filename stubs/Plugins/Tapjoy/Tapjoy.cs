// Stands in for the offer-wall currency plug-in: the gem balance is kept in a file under the persistent
// data folder (0 when absent); the offer wall and full-screen ad only print what they were asked.
using System;
using System.IO;
using UnityEngine;

public class TapjoyPlugin : MonoBehaviour
{
	private static string PointsFile
	{
		get { return Path.Combine(Application.persistentDataPath, "tapjoy_points.txt"); }
	}

	public static int QueryTapPoints()
	{
		int nPoints;
		if (File.Exists(PointsFile) && int.TryParse(File.ReadAllText(PointsFile).Trim(), out nPoints)) return nPoints;
		return 0;
	}

	public static void SpendTapPoints(int points)
	{
		WritePoints(QueryTapPoints() - points);
	}

	public static void AwardTapPoints(int points)
	{
		WritePoints(QueryTapPoints() + points);
	}

	public static void ShowOffers()
	{
		Console.WriteLine("[tapjoy] offer wall");
	}

	public static void GetFullScreenAdWithCurrencyID(string currencyID)
	{
		Console.WriteLine("[tapjoy] full-screen ad, currency " + currencyID);
	}

	private static void WritePoints(int nPoints)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(PointsFile, nPoints.ToString());
	}
}

public class TapjoyManager : MonoBehaviour
{
	public void ShowTapjoyOffer()
	{
		TapjoyPlugin.ShowOffers();
	}
}
