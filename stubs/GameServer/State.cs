// Stands in for the game server's database: the game data read from data/ and the accounts, PvP
// records and coupon stock kept in memory while the server runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace GameServer
{
	/// <summary>
	/// How many coupon numbers the server holds for a coupon (data/CouponStock.xml).
	/// </summary>
	public class CouponStock
	{
		public int CouponID;
		public int nStock;
	}

	/// <summary>
	/// One player, keyed by udid.
	/// </summary>
	public class Account
	{
		public User user;
		public List<Inventory> listInventory = new List<Inventory>();
		public List<MyCoupon> listCoupon = new List<MyCoupon>();
		public List<UserCharacters> listCharacter = new List<UserCharacters>();
		/// <summary>
		/// The last normal sword (ID below 1000) sent to the forge or given by it; a failed sword is restored to it.
		/// </summary>
		public Sword swordRecent;
		public string szPayload;
		public int nGems;
		public DateTime dtProtectEnd;
		/// <summary>
		/// DateTime.MinValue until the free 100 gold is first recharged.
		/// </summary>
		public DateTime dtRecharging = DateTime.MinValue;
		public RecordInfo recordInfo;
	}

	public class State
	{
		public const string szTimeFormat = "yyyy-MM-dd HH:mm:ss";

		// The session key pair (AES key and IV) CHAR_INITIAL_SET hands out, as hex and as bytes.
		public readonly string szMother;
		public readonly string szPop;
		readonly byte[] btMother;
		readonly byte[] btPop;

		public List<Sword> listSword;
		public List<Ingredient> listIngredient;
		public List<ExpTable> listExp;
		public List<GameSword> listGameSword;
		public List<PurchasableCharacters> listCharacter;
		public List<NPCInfo> listNPC;
		public List<DungeonInfo> listDungeon;
		public List<AmazonCoupon> listCoupon;
		public Dictionary<int, int> dicCouponStock = new Dictionary<int, int>();
		public Dictionary<int, int> dicCouponIssued = new Dictionary<int, int>();
		/// <summary>
		/// Opponents that are not players; their gold changes when they are raided.
		/// </summary>
		public List<PVPInfo> listOpponent;
		public string szPaidItems;

		public Dictionary<string, Account> dicAccount = new Dictionary<string, Account>();
		public List<PVPRecord> listRecord = new List<PVPRecord>();
		public List<string> listOrderID = new List<string>();
		public long nNextRecordID = 1000;
		public long nNextInventoryID = 1;

		public State(string szDataFolder)
		{
			btMother = RandomNumberGenerator.GetBytes(32);
			btPop = RandomNumberGenerator.GetBytes(16);
			szMother = Convert.ToHexString(btMother).ToLowerInvariant();
			szPop = Convert.ToHexString(btPop).ToLowerInvariant();

			listSword = Load<List<Sword>>(szDataFolder, "ALLSword.xml");
			listIngredient = Load<List<Ingredient>>(szDataFolder, "ALLIngredient.xml");
			listExp = Load<List<ExpTable>>(szDataFolder, "ExpTable.xml");
			listGameSword = Load<List<GameSword>>(szDataFolder, "GameSword.xml");
			listCharacter = Load<List<PurchasableCharacters>>(szDataFolder, "Characters.xml");
			listNPC = Load<List<NPCInfo>>(szDataFolder, "NPCList.xml");
			listDungeon = Load<List<DungeonInfo>>(szDataFolder, "DungeonList.xml");
			listCoupon = Load<List<AmazonCoupon>>(szDataFolder, "Coupons.xml");
			foreach (CouponStock stock in Load<List<CouponStock>>(szDataFolder, "CouponStock.xml"))
			{
				dicCouponStock[stock.CouponID] = stock.nStock;
			}
			listOpponent = Load<List<PVPInfo>>(szDataFolder, "PVPList.xml");
			foreach (PVPInfo opponent in listOpponent)
			{
				// An opponent's shield (nItemHour hours) counts from a second before the server's start,
				// so the server time, sent in whole seconds, is past an unshielded one from the first request.
				opponent.dtAffectedtime = DateTime.UtcNow.AddSeconds(-1);
			}
			szPaidItems = File.ReadAllText(Path.Combine(szDataFolder, "MSNPaidItems.xml"));
		}

		static T Load<T>(string szDataFolder, string szFile)
		{
			using (StreamReader reader = new StreamReader(Path.Combine(szDataFolder, szFile)))
			{
				return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
			}
		}

		/// <summary>
		/// The account of that udid, made on first use: 100 gold, level 1, exp 0, the first sword,
		/// the first character, nothing kept.
		/// </summary>
		public Account GetAccount(string szUDID)
		{
			Account account;
			if (!dicAccount.TryGetValue(szUDID, out account))
			{
				account = new Account();
				account.user = new User();
				account.user.szUDID = szUDID;
				account.user.nGold = 100;
				account.user.nLevel = 1;
				account.user.nExp = 0;
				account.user.MySword = listSword[0];
				account.user.szHash = MD5Cryptography.GenerateMAC(szUDID);
				account.swordRecent = listSword[0];
				UserCharacters character = new UserCharacters();
				character.nCharID = listCharacter[0].nCharID;
				account.listCharacter.Add(character);
				account.dtProtectEnd = DateTime.UtcNow.AddSeconds(-1);
				dicAccount[szUDID] = account;
			}
			return account;
		}

		public Sword FindSword(int nSwordID)
		{
			return listSword.Find(s => s.nSwordID == nSwordID);
		}

		public string Enc(string szPlain)
		{
			return AESEncrytion.AESEncrypt(szPlain, btMother, btPop);
		}

		/// <summary>
		/// Empty when the text is not cipher text under the session keys.
		/// </summary>
		public string Dec(string szCipher)
		{
			return AESEncrytion.AESDecrypt(szCipher, btMother, btPop);
		}

		public static string Time(DateTime dt)
		{
			return dt.ToString(szTimeFormat, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// XmlSerializer text with a UTF-8 declaration, the form the client's readers expect.
		/// </summary>
		public static string Xml<T>(T obj)
		{
			MemoryStream stream = new MemoryStream();
			XmlTextWriter writer = new XmlTextWriter(stream, new UTF8Encoding(false));
			new XmlSerializer(typeof(T)).Serialize(writer, obj);
			writer.Close();
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		/// <summary>
		/// The object in that XML text, or default when it is not one.
		/// </summary>
		public static T FromXml<T>(string szXml)
		{
			try
			{
				using (StringReader reader = new StringReader(szXml))
				{
					return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
				}
			}
			catch (InvalidOperationException)
			{
				return default(T);
			}
		}
	}
}
