/*
 * Turns mission sheet rows into MissionDataInfo objects. Each row arrives as a Hashtable keyed by
 * column header, and BaseMissionDataKey supplies those header strings.
 * LoadBaseMissionDataFromTable reads every column as text through LCStringParser.ParseToString and
 * copies the results into a new MissionDataInfo, which is appended to
 * DataContainer.missionDataInfoList. The raw row list is also kept in
 * DataContainer.missionDataInfoTableList. Every value, mission values included, stays a string,
 * and no numeric conversion happens here.
 */
using System.Collections.Generic;
using System.Collections;
using WELROFEN;

/// <summary>
/// Typed form of one mission sheet row: a stage with a title, three missions (each with type,
/// value, art key, name and description) and three before and three after tips. Every field starts
/// as string.Empty rather than null.
/// </summary>
public class MissionDataInfo
{
    public string id							= string.Empty;
    public string stage_title					= string.Empty;
    /// <summary>
    /// The _01/_02/_03 suffix groups fields by mission slot, and the loader fills slot n only from
    /// columns whose header begins with "missionN".
    /// </summary>
    public string type_mission_01				= string.Empty; 
    public string type_mission_02				= string.Empty; 
    public string type_mission_03				= string.Empty; 
    public string value_mission_01				= string.Empty; 
    public string value_mission_02				= string.Empty; 
    public string value_mission_03				= string.Empty; 
    public string detailArtKey_mission_01		= string.Empty; 
    public string detailArtKey_mission_02		= string.Empty; 
    public string detailArtKey_mission_03		= string.Empty; 
    public string detailName_mission_01			= string.Empty; 
    public string detailName_mission_02			= string.Empty; 
    public string detailName_mission_03			= string.Empty; 
    public string description_mission_01		= string.Empty; 
    public string description_mission_02		= string.Empty; 
    public string description_mission_03		= string.Empty; 
    /// <summary>
    /// The before and after tip fields are read from columns with exactly these names, as
    /// BaseMissionDataKey shows.
    /// </summary>
    public string beforecpTip1					= string.Empty; 
    public string beforecpTip2					= string.Empty; 
    public string beforecpTip3					= string.Empty;
    public string aftercpTip1					= string.Empty; 
    public string aftercpTip2					= string.Empty; 
    public string aftercpTip3					= string.Empty;
}


public class MissionDataIOManager
{
    /// <summary>
    /// Sheet name for mission data; the loader below does not refer to it.
    /// </summary>
    public const string SHEETNAME_MISSIONDATA = "MissionData";

    #region Class
    /// <summary>
    /// Maps each MissionDataInfo field name to the column header used as the Hashtable key in a
    /// row. For example, id is read from data["stageID"], so renaming a sheet column means changing
    /// the string here.
    /// </summary>
    public class BaseMissionDataKey
    {
        /// <summary>
        /// This is the first key, returned by baseMissionDataFirstKey.
        /// </summary>
        public string id						= "stageID";
        public string stage_title				= "stageTitle";
        public string type_mission_01			= "mission1Type"; 
        public string type_mission_02			= "mission2Type"; 
        public string type_mission_03			= "mission3Type"; 
        public string value_mission_01			= "mission1Value"; 
        public string value_mission_02			= "mission2Value"; 
        public string value_mission_03			= "mission3Value"; 
        public string detailArtKey_mission_01	= "mission1DetailArtKey"; 
        public string detailArtKey_mission_02	= "mission2DetailArtKey"; 
        public string detailArtKey_mission_03	= "mission3DetailArtKey"; 
        public string detailName_mission_01		= "mission1DetailName"; 
        public string detailName_mission_02		= "mission2DetailName"; 
        public string detailName_mission_03		= "mission3DetailName"; 
        public string description_mission_01	= "mission1Description"; 
        public string description_mission_02	= "mission2Description"; 
        public string description_mission_03	= "mission3Description"; 
        public string beforecpTip1				= "beforecpTip1"; 
        public string beforecpTip2				= "beforecpTip2"; 
        public string beforecpTip3				= "beforecpTip3";
        public string aftercpTip1				= "aftercpTip1"; 
        public string aftercpTip2				= "aftercpTip2"; 
        public string aftercpTip3				= "aftercpTip3";
    }

    #endregion


    #region 함수
    /// <summary>
    /// Private, so the class is used only through its static members.
    /// </summary>
    private MissionDataIOManager()
    {
    }


    /// <summary>
    /// Always returns true. A row that lacks a column still produces a MissionDataInfo, because the
    /// Hashtable indexer returns null for a missing key and that null is what ParseToString
    /// receives.
    /// </summary>
    public static bool LoadBaseMissionDataFromTable(List<Hashtable> tableList)
    {
        BaseMissionDataKey basekey						= new BaseMissionDataKey();

        // These locals are declared once, outside the loop, and are not reset between rows. Each
        // assignment to the new object copies whatever ParseToString last wrote into them.
        string replaceID								= string.Empty;
        string replacestage_title						= string.Empty;
        string replacetype_mission_01					= string.Empty;
        string replacetype_mission_02					= string.Empty;
        string replacetype_mission_03					= string.Empty;
        string replacevalue_mission_01					= string.Empty;
        string replacevalue_mission_02					= string.Empty;
        string replacevalue_mission_03					= string.Empty;
        string replacedetailArtKey_mission_01			= string.Empty;
        string replacedetailArtKey_mission_02			= string.Empty;
        string replacedetailArtKey_mission_03			= string.Empty;
        string replacedetailName_mission_01				= string.Empty;
        string replacedetailName_mission_02				= string.Empty;
        string replacedetailName_mission_03				= string.Empty;
        string replacedescription_mission_01			= string.Empty;
        string replacedescription_mission_02			= string.Empty;
        string replacedescription_mission_03			= string.Empty;
        string replacebeforecpTip1						= string.Empty;
        string replacebeforecpTip2						= string.Empty;
        string replacebeforecpTip3						= string.Empty;
        string replaceaftercpTip1						= string.Empty;
        string replaceaftercpTip2						= string.Empty;
        string replaceaftercpTip3						= string.Empty;

        // The list reference itself is stored, not a copy, so later changes the caller makes to
        // tableList are visible through DataContainer.
        DataContainer.missionDataInfoTableList = tableList;

        // Rows are processed in list order, so the objects appended to missionDataInfoList follow
        // the sheet's row order. An empty list adds nothing and still returns true.
        foreach (Hashtable data in tableList)
        {
            // A fresh object per row keeps rows from sharing field storage; only the scratch
            // locals are shared across iterations.
            MissionDataInfo instancialization			= new MissionDataInfo();

            // Each call looks up one column by its header from BaseMissionDataKey and writes the
            // text result into the matching local through ref.
            LCStringParser.ParseToString(ref replaceID, data[basekey.id]);
            LCStringParser.ParseToString(ref replacestage_title, data[basekey.stage_title]);
            LCStringParser.ParseToString(ref replacetype_mission_01, data[basekey.type_mission_01]);
            LCStringParser.ParseToString(ref replacetype_mission_02, data[basekey.type_mission_02]);
            LCStringParser.ParseToString(ref replacetype_mission_03, data[basekey.type_mission_03]);
            LCStringParser.ParseToString(ref replacevalue_mission_01, data[basekey.value_mission_01]);
            LCStringParser.ParseToString(ref replacevalue_mission_02, data[basekey.value_mission_02]);
            LCStringParser.ParseToString(ref replacevalue_mission_03, data[basekey.value_mission_03]);
            LCStringParser.ParseToString(ref replacedetailArtKey_mission_01, data[basekey.detailArtKey_mission_01]);
            LCStringParser.ParseToString(ref replacedetailArtKey_mission_02, data[basekey.detailArtKey_mission_02]);
            LCStringParser.ParseToString(ref replacedetailArtKey_mission_03, data[basekey.detailArtKey_mission_03]);
            LCStringParser.ParseToString(ref replacedetailName_mission_01, data[basekey.detailName_mission_01]);
            LCStringParser.ParseToString(ref replacedetailName_mission_02, data[basekey.detailName_mission_02]);
            LCStringParser.ParseToString(ref replacedetailName_mission_03, data[basekey.detailName_mission_03]);
            LCStringParser.ParseToString(ref replacedescription_mission_01, data[basekey.description_mission_01]);
            LCStringParser.ParseToString(ref replacedescription_mission_02, data[basekey.description_mission_02]);
            LCStringParser.ParseToString(ref replacedescription_mission_03, data[basekey.description_mission_03]);
            LCStringParser.ParseToString(ref replacebeforecpTip1, data[basekey.beforecpTip1]);
            LCStringParser.ParseToString(ref replacebeforecpTip2, data[basekey.beforecpTip2]);
            LCStringParser.ParseToString(ref replacebeforecpTip3, data[basekey.beforecpTip3]);
            LCStringParser.ParseToString(ref replaceaftercpTip1, data[basekey.aftercpTip1]);
            LCStringParser.ParseToString(ref replaceaftercpTip2, data[basekey.aftercpTip2]);
            LCStringParser.ParseToString(ref replaceaftercpTip3, data[basekey.aftercpTip3]);

            // Field names on both sides match one to one. Adding a column needs a key in
            // BaseMissionDataKey, a field in MissionDataInfo, a local, a parse call and an
            // assignment here.
            instancialization.id                         = replaceID;
            instancialization.stage_title                = replacestage_title;
            instancialization.type_mission_01            = replacetype_mission_01;
            instancialization.type_mission_02            = replacetype_mission_02;
            instancialization.type_mission_03            = replacetype_mission_03;
            instancialization.value_mission_01           = replacevalue_mission_01;
            instancialization.value_mission_02           = replacevalue_mission_02;
            instancialization.value_mission_03           = replacevalue_mission_03;
            instancialization.detailArtKey_mission_01    = replacedetailArtKey_mission_01;
            instancialization.detailArtKey_mission_02    = replacedetailArtKey_mission_02;
            instancialization.detailArtKey_mission_03    = replacedetailArtKey_mission_03;
            instancialization.detailName_mission_01      = replacedetailName_mission_01;
            instancialization.detailName_mission_02      = replacedetailName_mission_02;
            instancialization.detailName_mission_03      = replacedetailName_mission_03;
            instancialization.description_mission_01     = replacedescription_mission_01;
            instancialization.description_mission_02     = replacedescription_mission_02;
            instancialization.description_mission_03     = replacedescription_mission_03;
            instancialization.beforecpTip1               = replacebeforecpTip1;
            instancialization.beforecpTip2               = replacebeforecpTip2;
            instancialization.beforecpTip3               = replacebeforecpTip3;    
            instancialization.aftercpTip1                = replaceaftercpTip1;
            instancialization.aftercpTip2                = replaceaftercpTip2;
            instancialization.aftercpTip3                = replaceaftercpTip3;

            // The target list is not cleared in this method, so loading twice appends a second set
            // of objects.
            DataContainer.missionDataInfoList.Add(instancialization);
        }
        return true;
    }

    /// <summary>
    /// Builds a new key object on each get and returns its id header, "stageID".
    /// </summary>
    public static string baseMissionDataFirstKey
    {
        get{ return new BaseMissionDataKey().id;}
    }

    #endregion
}
