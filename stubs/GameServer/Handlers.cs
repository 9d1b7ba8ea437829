// Stands in for the game's server: the answer to each mm.aspx request Type and to the record pages,
// computed from the request and the server's state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;

namespace GameServer
{
	public partial class Server
	{
		static readonly Random rand = new Random();

		/// <summary>
		/// The answer to one mm.aspx request whose MAC (if it has one) matched. Lists, accounts and
		/// single values the client decrypts are encrypted with the session keys; "True"/"False",
		/// dates, "NoTime", "MoreThan1Time", "Not Enough" and "error" are plain.
		/// </summary>
		string Answer(MSNWEB.TYPE eType, Form form)
		{
			switch (eType)
			{
				case MSNWEB.TYPE.CHAR_INITIAL_SET:
					return AESEncrytion.AESEncrypt(state.szMother, AESEncrytion.KeyforKey, AESEncrytion.keyforIVkey) + "," +
						AESEncrytion.AESEncrypt(state.szPop, AESEncrytion.KeyforKey, AESEncrytion.keyforIVkey);
				case MSNWEB.TYPE.CHAR_AMAZONCOUPON: return state.Enc(State.Xml(state.listCoupon));
				case MSNWEB.TYPE.CHAR_GAMESWORD: return state.Enc(State.Xml(state.listGameSword));
				case MSNWEB.TYPE.CHAR_PURCHASABLECHAR: return state.Enc(State.Xml(state.listCharacter));
				case MSNWEB.TYPE.CHAR_NPCLIST: return state.Enc(State.Xml(state.listNPC));
				case MSNWEB.TYPE.CHAR_DUNGEONLIST: return state.Enc(State.Xml(state.listDungeon));
				case MSNWEB.TYPE.CHAR_PVPLIST: return state.Enc(State.Xml(PvpList(null)));
				case MSNWEB.TYPE.CHAR_SERVERTIME: return State.Time(DateTime.UtcNow);
				case MSNWEB.TYPE.CHAR_IGAW_USERCOHORT:
					state.listOrderID.Add(state.Dec(form["OrderID"]));
					return "True";
			}

			// Everything else belongs to one player.
			string szUDID = state.Dec(form["udid"]);
			if (szUDID.Length == 0) return "error";
			Account account = state.GetAccount(szUDID);

			switch (eType)
			{
				case MSNWEB.TYPE.CHAR_USERINFO:
				case MSNWEB.TYPE.CHAR_USERINFO_PVP:
					return state.Enc(State.Xml(account.user));
				case MSNWEB.TYPE.CHAR_USERINFO_SET: return SetUserInfo(account, form);
				case MSNWEB.TYPE.CHAR_SWORD_MAKING: return MakeSword(account, form);
				case MSNWEB.TYPE.CHAR_INVENTORY_WEAPON: return state.Enc(State.Xml(account.listInventory));
				case MSNWEB.TYPE.CHAR_INVENTORY_WEAPON_SET: return SetInventory(account, form);
				case MSNWEB.TYPE.CHAR_INVENTORY_WEAPON_DOWN: return ErodeSword(account, form);
				case MSNWEB.TYPE.CHAR_MYCOUPONLIST: return state.Enc(State.Xml(account.listCoupon));
				case MSNWEB.TYPE.CHAR_SETCOUPON: return SetCoupon(account, form);
				case MSNWEB.TYPE.CHAR_HASH:
					account.szPayload = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
					return state.Enc(account.szPayload);
				case MSNWEB.TYPE.CHAR_HASH_CHECK:
					return (account.szPayload != null && form["szCheckKey"] == account.szPayload).ToString();
				case MSNWEB.TYPE.CHAR_PAYMENTINFO:
					// The receipt is good when it carries the payload this server issued to the player.
					return state.Enc((account.szPayload != null && state.Dec(form["developerPayload"]) == account.szPayload).ToString());
				case MSNWEB.TYPE.CHAR_UPDATE_TAP:
					account.nGems = Int(state.Dec(form["Gems"]));
					return "True";
				case MSNWEB.TYPE.CHAR_GET_SSCASH:
					account.nGems = Math.Max(0, account.nGems - Int(form["Gems"]));
					return "True";
				case MSNWEB.TYPE.CHAR_PURCHASEDCHAR: return state.Enc(State.Xml(account.listCharacter));
				case MSNWEB.TYPE.CHAR_PVPHISTORY: return SetPvpHistory(szUDID, account, form);
				case MSNWEB.TYPE.CHAR_REVENGE_LIST:
					return state.Enc(State.Xml(state.listRecord.FindAll(r => r.szDefenderID == szUDID && !r.bRevenged)));
				case MSNWEB.TYPE.CHAR_PVPHISTORY_REVENGE:
					long nID = Long(state.Dec(form["ID"]));
					PVPRecord record = state.listRecord.Find(r => r.nID == nID && r.szDefenderID == szUDID);
					if (record == null) return "False";
					record.bRevenged = true;
					return "True";
				case MSNWEB.TYPE.CHAR_SETPROTECTION:
					// Hours that are not a protection item ("-100") leave the end time as it is.
					int nHours = Int(state.Dec(form["ProtectHours"]));
					if (nHours > 0)
					{
						DateTime dtFrom = account.dtProtectEnd > DateTime.UtcNow ? account.dtProtectEnd : DateTime.UtcNow;
						account.dtProtectEnd = dtFrom.AddHours(nHours);
					}
					return State.Time(account.dtProtectEnd);
				case MSNWEB.TYPE.CHAR_GETPROTECTION: return State.Time(account.dtProtectEnd);
				case MSNWEB.TYPE.CHAR_GETRECHARGINGTIME:
					return account.dtRecharging == DateTime.MinValue ? "NoTime" : State.Time(account.dtRecharging);
				case MSNWEB.TYPE.CHAR_SETRECHARGINGTIME:
					account.dtRecharging = DateTime.UtcNow;
					return State.Time(account.dtRecharging);
			}
			return "error";
		}

		string SetUserInfo(Account account, Form form)
		{
			account.user.nGold = Int(state.Dec(form["gold"]));
			account.user.nLevel = Int(form["level"]);
			account.user.nExp = Int(form["exp"]);
			Sword sword = state.FindSword(Int(state.Dec(form["swordid"])));
			if (sword != null) account.user.MySword = sword;
			account.user.szHash = form["hash"];
			return state.Enc(State.Xml(account.user));
		}

		/// <summary>
		/// IngredientManager.CreateSwordFromSword's rule, on the server's sword list: success when a
		/// draw is below the sword's probability + level * 0.0005 + addRate / 100, giving a sword one
		/// level up (the sixth entry from the end when there is none); otherwise one of the five failed
		/// entries at the end, weighted as the client does for the first 17 materials (the material is
		/// not sent). A failed sword sent back (only "restore" does that) gives the player's last
		/// normal sword again: the one that broke.
		/// </summary>
		string MakeSword(Account account, Form form)
		{
			Sword sent = State.FromXml<Sword>(state.Dec(form["SourceSword"]));
			if (sent == null) return "error";
			Sword source = state.FindSword(sent.nSwordID);
			if (source == null) return "error";

			List<Sword> listAll = state.listSword;
			Sword result;
			if (source.nSwordID >= 1000)
			{
				result = account.swordRecent;
			}
			else if (rand.NextDouble() < source.dProbability + Int(state.Dec(form["UserLevel"])) * 0.001f * 0.5f + Float(state.Dec(form["addRate"])) * 0.01f)
			{
				List<Sword> listNext = listAll.FindAll(s => s.nSwordLevel == source.nSwordLevel + 1);
				result = listNext.Count != 0 ? listNext[rand.Next(0, listNext.Count)] : listAll[listAll.Count - 6];
			}
			else
			{
				double dDraw = rand.NextDouble();
				if (dDraw < 0.65f) result = listAll[listAll.Count - 5];
				else if (dDraw < 0.95f) result = listAll[listAll.Count - 1];
				else if (dDraw < 0.97f) result = listAll[listAll.Count - 2];
				else if (dDraw < 0.99f) result = listAll[listAll.Count - 3];
				else result = listAll[listAll.Count - 4];
			}

			account.user.MySword = result;
			// The sword the player now holds, or the one that broke (a failed sword is never enchanted: it is restored).
			account.swordRecent = result.nSwordID < 1000 ? result : source;
			return state.Enc(State.Xml(result));
		}

		/// <summary>
		/// Arms the sword: the entry with that ID (or a new first entry for "-1"), at the full
		/// durability of the sword's battle stats.
		/// </summary>
		string SetInventory(Account account, Form form)
		{
			long nID = Long(state.Dec(form["ID"]));
			int nSwordID = Int(state.Dec(form["ArmedWeapon"]));
			Inventory item = account.listInventory.Find(i => i.ID == nID);
			if (item == null)
			{
				item = new Inventory();
				item.ID = state.nNextInventoryID++;
				account.listInventory.Insert(0, item);
			}
			GameSword gameSword = state.listGameSword.Find(g => g.nSwordID == nSwordID);
			item.nSwordID = nSwordID;
			item.nSwordDuration = gameSword != null ? gameSword.nDuration : Int(state.Dec(form["SwordDuration"]));
			return state.Enc(State.Xml(account.listInventory));
		}

		string ErodeSword(Account account, Form form)
		{
			long nID = Long(state.Dec(form["ID"]));
			Inventory item = account.listInventory.Find(i => i.ID == nID);
			if (item != null) item.nSwordDuration = Math.Max(0, Int(state.Dec(form["SwordDuration"])));
			return state.Enc(State.Xml(account.listInventory));
		}

		/// <summary>
		/// One coupon a week per player, while the stock lasts and the player has the gold.
		/// </summary>
		string SetCoupon(Account account, Form form)
		{
			int nCouponID = Int(state.Dec(form["couponid"]));
			AmazonCoupon coupon = state.listCoupon.Find(c => c.CouponID == nCouponID);
			if (coupon == null) return "error";
			if (account.listCoupon.Exists(c => c.ClaimDate > DateTime.UtcNow.AddDays(-7))) return "MoreThan1Time";

			int nStock;
			state.dicCouponStock.TryGetValue(nCouponID, out nStock);
			if (nStock <= 0 || account.user.nGold < coupon.GoldCost) return "Not Enough";

			state.dicCouponStock[nCouponID] = nStock - 1;
			int nIssued;
			state.dicCouponIssued.TryGetValue(nCouponID, out nIssued);
			state.dicCouponIssued[nCouponID] = ++nIssued;
			account.user.nGold -= coupon.GoldCost;

			MyCoupon mine = new MyCoupon();
			mine.CouponType = coupon.CouponType;
			mine.CouponID = coupon.CouponID;
			mine.DollarValue = coupon.DollarValue;
			mine.couponNo = coupon.CouponType.ToUpperInvariant().Substring(0, 2) + "-" + coupon.CouponID + "-" + nIssued.ToString("D4");
			mine.ClaimDate = DateTime.UtcNow;
			account.listCoupon.Add(mine);
			return state.Enc(State.Xml(account.user));
		}

		/// <summary>
		/// A won battle: the gold (no more than the defender has) goes from the defender to the
		/// attacker, and the record is kept for the defender's revenge list. Answers the PvP list.
		/// </summary>
		string SetPvpHistory(string szUDID, Account account, Form form)
		{
			PVPRecord sent = State.FromXml<PVPRecord>(state.Dec(form["pvpHistory"]));
			if (sent == null || sent.szDefenderID == null) return "error";

			Account defender;
			state.dicAccount.TryGetValue(sent.szDefenderID, out defender);
			PVPInfo opponent = state.listOpponent.Find(o => o.szUDID == sent.szDefenderID);
			int nDefenderGold = defender != null ? defender.user.nGold : opponent != null ? opponent.nGold : 0;
			int nMoney = Math.Clamp(sent.nGameMoney, 0, Math.Max(0, nDefenderGold));
			if (defender != null) defender.user.nGold -= nMoney;
			else if (opponent != null) opponent.nGold -= nMoney;
			account.user.nGold += nMoney;

			PVPRecord record = new PVPRecord();
			record.nID = state.nNextRecordID++;
			record.szAttackerID = szUDID;
			record.szDefenderID = sent.szDefenderID;
			record.nGameMoney = nMoney;
			record.nLevel = account.user.nLevel;
			record.dtBattleTime = DateTime.UtcNow;
			record.bApplied = true;
			record.dtAppliedTime = record.dtBattleTime;
			state.listRecord.Add(record);

			return state.Enc(State.Xml(PvpList(szUDID)));
		}

		/// <summary>
		/// The opponents of the data and every player with more than 500 gold (the client's rewards
		/// are shares of the gold above 500), but not the asking player.
		/// </summary>
		List<PVPInfo> PvpList(string szExcept)
		{
			List<PVPInfo> list = new List<PVPInfo>(state.listOpponent);
			foreach (Account other in state.dicAccount.Values)
			{
				if (other.user.szUDID == szExcept || other.user.nGold <= 500) continue;
				PVPInfo info = new PVPInfo();
				info.szUDID = other.user.szUDID;
				info.szName = "Smith " + other.user.szUDID.Substring(0, Math.Min(5, other.user.szUDID.Length));
				info.nGold = other.user.nGold;
				info.nLevel = other.user.nLevel;
				info.nDefenceLevel = other.user.nLevel;
				info.nItemHour = 0;
				info.dtAffectedtime = other.dtProtectEnd;
				list.Add(info);
			}
			return list;
		}

		/// <summary>
		/// The player's record as plain XML, or the number of MSNWEB.ErrorEnum.No_Information.
		/// </summary>
		string GetUserRecord(Form form)
		{
			string szUDID = state.Dec(form["UDID"]);
			Account account;
			if (!state.dicAccount.TryGetValue(szUDID, out account) || account.recordInfo == null)
			{
				return ((int)MSNWEB.ErrorEnum.No_Information).ToString();
			}
			return State.Xml(account.recordInfo);
		}

		string SetRecord(Form form)
		{
			string szUDID = state.Dec(form["szUDID"]);
			if (szUDID.Length == 0) return "error";
			Account account = state.GetAccount(szUDID);
			if (account.recordInfo == null)
			{
				account.recordInfo = new RecordInfo();
				account.recordInfo.szUDID = szUDID;
			}
			account.recordInfo.Add(form["nSports"], Float(form["fRecord"]));
			return "True";
		}

		static int Int(string sz)
		{
			int n;
			return int.TryParse(sz, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : 0;
		}

		static long Long(string sz)
		{
			long n;
			return long.TryParse(sz, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : 0;
		}

		/// <summary>
		/// The client writes floats with its own culture; this machine's culture first, then invariant.
		/// </summary>
		static float Float(string sz)
		{
			float f;
			if (float.TryParse(sz, NumberStyles.Float, CultureInfo.CurrentCulture, out f)) return f;
			return float.TryParse(sz, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
		}
	}
}
