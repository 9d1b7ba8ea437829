/*
 * Holds one player's device ID, three medal counts and a growing list of name-and-value sports
 * records.
 */
using System.Collections.Generic;

public class RecordInfo
{
   public string szUDID;
   public uint nSingleGoldMedal;
   public uint nSingleSilverMedal;
   public uint nSingleBronzeMedal;
   public List<SportsRecord> lRecords = new List<SportsRecord>();

   /// <summary>
   /// Appends without checking for an existing name, so duplicate names are kept.
   /// </summary>
   public void Add(string name, double Record)
   {
      SportsRecord sportsRecord = new SportsRecord();
      sportsRecord.szName = name;
      sportsRecord.fRecord = Record;

      lRecords.Add(sportsRecord);
   }


   public class SportsRecord
   {
      public string szName;
      public double fRecord;
   }


}
