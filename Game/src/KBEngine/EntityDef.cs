/*
 * Builds in-memory tables for two things. The first is the data types used on the wire. The second
 * is the Account and Avatar script modules, with their properties and remote methods. Everything
 * is kept in static dictionaries. `init` fills them in a fixed order. `initDataTypes` registers
 * the built-in types by name. `initDefTypes` then adds numeric ids and alias names on top of
 * those, and creates the composite types. Last, `initScriptModules` builds each module's
 * descriptors, taking every argument type out of `id2datatypes`. `clear` empties every table, and
 * `reset` runs `clear` and then `init`.
 */
namespace KBEngine
{
  using System;
  using UnityEngine; 
  using System.Collections.Generic;
	
	// defined in */scripts/entity_defs/*.cs
	public class EntityDef
	{
		/// <summary>
		/// Maps each name registered in initDefTypes to its numeric id, the reverse of id2datatypes
		/// for those names; for example "UID" maps to 5. Base names that initDefTypes only reads,
		/// such as "UINT64" or "VECTOR3", get no entry here.
		/// </summary>
		public static Dictionary<string, ushort> datatype2id	= new Dictionary<string, ushort>();
		/// <summary>
		/// Name to type object. The 18 built-in names come from initDataTypes. Alias names added by
		/// initDefTypes point at the very same object as their base, so "UID" and "UINT64" return
		/// one shared DATATYPE_UINT64 instance. Composite types get a fresh instance under their
		/// own name only.
		/// </summary>
		public static Dictionary<string, DATATYPE_BASE> datatypes = new Dictionary<string, DATATYPE_BASE>();
		/// <summary>
		/// Id to type object, the table initScriptModules indexes to build every argument list. The
		/// indexer throws KeyNotFoundException for an id never written here, so any id used by a
		/// method must first be registered in initDefTypes.
		/// </summary>
		public static Dictionary<ushort, DATATYPE_BASE> id2datatypes = new Dictionary<ushort, DATATYPE_BASE>();
		
		public static Dictionary<string, int> entityclass = new Dictionary<string, int>();
		
		/// <summary>
		/// Module descriptor by name, "Account" or "Avatar"; the same object as in idmoduledefs.
		/// </summary>
		public static Dictionary<string, ScriptModule> moduledefs 					= new Dictionary<string, ScriptModule>();
		/// <summary>
		/// Module descriptor by numeric id: 1 is Account and 2 is Avatar, as set in
		/// initScriptModules.
		/// </summary>
		public static Dictionary<ushort, ScriptModule> idmoduledefs 				= new Dictionary<ushort, ScriptModule>();

		/// <summary>
		/// Returns true whenever it returns at all; a failure in any step surfaces as an exception
		/// instead of a false result, for example a KeyNotFoundException when a method asks
		/// id2datatypes for an id initDefTypes did not write.
		/// </summary>
		public static bool init()
		{
			// Must come first: initDefTypes resolves alias targets such as "UINT32" by looking
			// them up in datatypes, and a name not yet present leaves the alias mapped to null.
			initDataTypes();
			// Must come before initScriptModules, which reads argument types out of id2datatypes
			// by number and throws if a number is absent.
			initDefTypes();
			// Modules are built last, once every type they reference by id is in place.
			initScriptModules();
			
			// Nothing above can yield false, so this constant is the only result.
			return true;
		}
		
		// 重置并重新引入新的配置
		public static bool reset()
		{
			// 重置
			clear();
			
			// 再引入
			return init();
		}
		
		/// <summary>
		/// Empties all six static tables so a following init starts from nothing. Without this, an
		/// entry that a later init no longer writes would stay behind. Only the dictionary entries
		/// are dropped; type and module objects still held elsewhere are left as they are.
		/// </summary>
		public static void clear()
		{
			// The three type tables go together; leaving one filled would let it point at
			// instances that the next initDataTypes replaces.
			datatype2id.Clear();
			datatypes.Clear();
			id2datatypes.Clear();
			
			entityclass.Clear();
			// Module tables are cleared with the type tables, since every module's method
			// arguments hold references to type objects from the old tables.
			moduledefs.Clear();
			idmoduledefs.Clear();
		}

		/// <summary>
		/// Registers one new instance for each of the 18 built-in type names. Only names are set
		/// here; numeric ids and aliases come later from initDefTypes. The indexer replaces an
		/// existing key, so a second call without clear swaps in fresh instances instead of
		/// throwing.
		/// </summary>
		public static void initDataTypes()
		{
			// Unsigned integers. UINT8 is the base of ENTITY_SUBSTATE (id 2), UINT32 of
			// ENTITY_UTYPE (id 4) and UINT64 of UID (id 5).
			datatypes["UINT8"] = new DATATYPE_UINT8();
			datatypes["UINT16"] = new DATATYPE_UINT16();
			datatypes["UINT32"] = new DATATYPE_UINT32();
			datatypes["UINT64"] = new DATATYPE_UINT64();

			// Signed integers. INT8 becomes ENTITY_STATE (id 6), INT32 becomes ENTITY_FORBIDS (id
			// 8); INT16 and INT64 keep their own names with ids 7 and 9.
			datatypes["INT8"] = new DATATYPE_INT8();
			datatypes["INT16"] = new DATATYPE_INT16();
			datatypes["INT32"] = new DATATYPE_INT32();
			datatypes["INT64"] = new DATATYPE_INT64();

			// Later given ids 13 and 14 under these same names.
			datatypes["FLOAT"] = new DATATYPE_FLOAT();
			datatypes["DOUBLE"] = new DATATYPE_DOUBLE();

			// Later given id 1 under the same name.
			datatypes["STRING"] = new DATATYPE_STRING();

			// VECTOR3 is the base of the DIRECTION3D alias (id 16); VECTOR2 and VECTOR4 keep their
			// names with ids 15 and 17.
			datatypes["VECTOR2"] = new DATATYPE_VECTOR2();
			datatypes["VECTOR3"] = new DATATYPE_VECTOR3();
			datatypes["VECTOR4"] = new DATATYPE_VECTOR4();
			
			// PYTHON is the base of the UID1 alias; UNICODE becomes id 12, the type of most
			// text-like method arguments in initScriptModules.
			datatypes["PYTHON"] = new DATATYPE_PYTHON();
			datatypes["UNICODE"] = new DATATYPE_UNICODE();
			// ENTITYCALL gets id 20 and BLOB id 11 in initDefTypes.
			datatypes["ENTITYCALL"] = new DATATYPE_ENTITYCALL();
			datatypes["BLOB"] = new DATATYPE_BLOB();
		}
		
		/// <summary>
		/// Builds the Account and Avatar modules from literal data. Each property, and each method
		/// with a non-negative aliasID, is keyed by that alias in idpropertys or idmethods. Methods
		/// with aliasID -1 go to base_methods instead and are keyed by methodUtype in
		/// idbase_methods. Across both modules methodUtype runs from 1 to 49 with no repeats. Every
		/// argument type is fetched with id2datatypes[id], so initDefTypes must already have run. A
		/// missing id throws part way through, and modules registered up to that point stay in the
		/// tables half filled.
		/// </summary>
		public static void initScriptModules()
		{
			/*-----------------------------------------------------------------------------------------
																Account
			-----------------------------------------------------------------------------------------*/
			ScriptModule module_Account = new ScriptModule("Account");
			// The module is placed in both lookups before any member is added; members are then
			// added to this same object, so both tables end up seeing the finished module.
			EntityDef.moduledefs["Account"] = module_Account;
			// Id 1 is how Account is found by number.
			EntityDef.idmoduledefs[1] = module_Account;

			// Account's three properties use properUtype 40000, 40001 and 40002, the same numbers
			// Avatar uses for its properties of the same names.
			Property pAccount_position = new Property();
			pAccount_position.name = "position";
			pAccount_position.properUtype = 40000;
			pAccount_position.properFlags = 4;
			// aliasID is cast to ushort for the idpropertys key below, so it has to stay within 0
			// to 65535; Account uses 1 to 3.
			pAccount_position.aliasID = 1;
			// default(Vector3) is the zero vector (0, 0, 0).
			pAccount_position.defaultVal = default(Vector3);
			
			// The same Property object is reachable by name in propertys and by alias in
			// idpropertys; changing it through one lookup changes what the other returns.
			module_Account.propertys["position"] = pAccount_position;
			// Set to true again with every aliased property; the value stays true once any aliased
			// property exists.
			module_Account.usePropertyDescrAlias = true;
			module_Account.idpropertys[(ushort)pAccount_position.aliasID] = pAccount_position;

			Property pAccount_direction = new Property();
			pAccount_direction.name = "direction";
			pAccount_direction.properUtype = 40001;
			pAccount_direction.properFlags = 4;
			pAccount_direction.aliasID = 2;
			pAccount_direction.defaultVal = default(Vector3);
			
			module_Account.propertys["direction"] = pAccount_direction;
			module_Account.usePropertyDescrAlias = true;
			module_Account.idpropertys[(ushort)pAccount_direction.aliasID] = pAccount_direction;

			Property pAccount_spaceID = new Property();
			pAccount_spaceID.name = "spaceID";
			pAccount_spaceID.properUtype = 40002;
			// spaceID carries flags 16 where position and direction carry 4.
			pAccount_spaceID.properFlags = 16;
			pAccount_spaceID.aliasID = 3;
			uint pAccount_spaceID_defval = 0;
			UInt32.TryParse("", out pAccount_spaceID_defval);
			// defaultVal receives a uint here, while position and direction receive a Vector3;
			// code reading defaultVal has to expect different value types per property.
			pAccount_spaceID.defaultVal = pAccount_spaceID_defval;
			
			module_Account.propertys["spaceID"] = pAccount_spaceID;
			module_Account.usePropertyDescrAlias = true;
			module_Account.idpropertys[(ushort)pAccount_spaceID.aliasID] = pAccount_spaceID;

			// First remote method of Account. Its single argument has id 2, which initDefTypes
			// maps to ENTITY_SUBSTATE, the shared UINT8 object.
			Method mAccount_SC_sendCreateAvatarResult = new Method();
			List<DATATYPE_BASE> args_SC_sendCreateAvatarResult = new List<DATATYPE_BASE>();
			// Reading id2datatypes at this point is what ties initScriptModules to running after
			// initDefTypes.
			args_SC_sendCreateAvatarResult.Add(EntityDef.id2datatypes[2]);
			mAccount_SC_sendCreateAvatarResult.name = "SC_sendCreateAvatarResult";
			// methodUtype 3 is unique across both modules; aliasID 1 is this method's key in
			// idmethods.
			mAccount_SC_sendCreateAvatarResult.methodUtype = 3;
			mAccount_SC_sendCreateAvatarResult.aliasID = 1;
			mAccount_SC_sendCreateAvatarResult.args = args_SC_sendCreateAvatarResult;
			
			module_Account.methods["SC_sendCreateAvatarResult"] = mAccount_SC_sendCreateAvatarResult;
			module_Account.useMethodDescrAlias = true;
			// Like properties, each aliased method is reachable by name in methods and by alias in
			// idmethods, both holding the same object.
			module_Account.idmethods[(ushort)mAccount_SC_sendCreateAvatarResult.aliasID] = mAccount_SC_sendCreateAvatarResult;
			// No arguments; an empty list is still assigned, so args is non-null for this method
			// too.
			List<DATATYPE_BASE> args_SC_sendIsNew = new List<DATATYPE_BASE>();
			Method mAccount_SC_sendIsNew = new Method();
			mAccount_SC_sendIsNew.name = "SC_sendIsNew";
			mAccount_SC_sendIsNew.methodUtype = 2;
			mAccount_SC_sendIsNew.aliasID = 2;
			mAccount_SC_sendIsNew.args = args_SC_sendIsNew;
			
			module_Account.methods["SC_sendIsNew"] = mAccount_SC_sendIsNew;
			module_Account.useMethodDescrAlias = true;
			module_Account.idmethods[(ushort)mAccount_SC_sendIsNew.aliasID] = mAccount_SC_sendIsNew;
			List<DATATYPE_BASE> args_CS_reqCreateAvatar = new List<DATATYPE_BASE>();
			// Two arguments, kept in this order by the list: a UNICODE value (id 12) followed by
			// an ENTITY_UTYPE value (id 4, over UINT32).
			args_CS_reqCreateAvatar.Add(EntityDef.id2datatypes[12]);
			args_CS_reqCreateAvatar.Add(EntityDef.id2datatypes[4]);
			Method mAccount_CS_reqCreateAvatar = new Method();
			mAccount_CS_reqCreateAvatar.name = "CS_reqCreateAvatar";
			mAccount_CS_reqCreateAvatar.methodUtype = 1;
			// aliasID -1 routes this method to base_methods and idbase_methods instead of
			// idmethods. Those entries are keyed by methodUtype (1 here) and never cast aliasID; a
			// ushort cast of -1 would give 65535.
			mAccount_CS_reqCreateAvatar.aliasID = -1;
			mAccount_CS_reqCreateAvatar.args = args_CS_reqCreateAvatar;
			
			module_Account.methods["CS_reqCreateAvatar"] = mAccount_CS_reqCreateAvatar;
			// Base methods are also entered in methods, so a name lookup there finds every method
			// of the module, whichever route it took.
			module_Account.base_methods["CS_reqCreateAvatar"] = mAccount_CS_reqCreateAvatar;
			// Keyed by methodUtype, so two base methods with the same methodUtype in one module
			// would leave only the second in this table.
			module_Account.idbase_methods[mAccount_CS_reqCreateAvatar.methodUtype] = mAccount_CS_reqCreateAvatar;
			
			/*-----------------------------------------------------------------------------------------
																Avatar
			-----------------------------------------------------------------------------------------*/
			ScriptModule module_Avatar = new ScriptModule("Avatar");
			// Same two-step registration as Account: the object enters both module tables first
			// and is filled afterwards.
			EntityDef.moduledefs["Avatar"] = module_Avatar;
			// Id 2 is how Avatar is found by number.
			EntityDef.idmoduledefs[2] = module_Avatar;

			// Avatar repeats Account's three properties with identical utypes, flags and alias
			// ids, but as separate Property objects; editing one module's property leaves the
			// other module's untouched.
			Property pAvatar_position = new Property();
			pAvatar_position.name = "position";
			pAvatar_position.properUtype = 40000;
			pAvatar_position.properFlags = 4;
			pAvatar_position.aliasID = 1;
			// Zero vector, as for Account.
			pAvatar_position.defaultVal = default(Vector3);
			
			module_Avatar.propertys["position"] = pAvatar_position;
			module_Avatar.usePropertyDescrAlias = true;
			module_Avatar.idpropertys[(ushort)pAvatar_position.aliasID] = pAvatar_position;

			Property pAvatar_direction = new Property();
			pAvatar_direction.name = "direction";
			pAvatar_direction.properUtype = 40001;
			pAvatar_direction.properFlags = 4;
			pAvatar_direction.aliasID = 2;
			pAvatar_direction.defaultVal = default(Vector3);
			
			module_Avatar.propertys["direction"] = pAvatar_direction;
			module_Avatar.usePropertyDescrAlias = true;
			module_Avatar.idpropertys[(ushort)pAvatar_direction.aliasID] = pAvatar_direction;

			Property pAvatar_spaceID = new Property();
			pAvatar_spaceID.name = "spaceID";
			pAvatar_spaceID.properUtype = 40002;
			pAvatar_spaceID.properFlags = 16;
			// Alias 3 again; alias ids are unique only within a module's own idpropertys.
			pAvatar_spaceID.aliasID = 3;
			uint pAvatar_spaceID_defval = 0;
			UInt32.TryParse("", out pAvatar_spaceID_defval);
			// A uint default, matching Account's spaceID.
			pAvatar_spaceID.defaultVal = pAvatar_spaceID_defval;
			
			module_Avatar.propertys["spaceID"] = pAvatar_spaceID;
			module_Avatar.usePropertyDescrAlias = true;
			module_Avatar.idpropertys[(ushort)pAvatar_spaceID.aliasID] = pAvatar_spaceID;

			// Avatar's aliased methods take aliasID 1 through 26 in the order listed below, while
			// their methodUtype values cover 24 to 49 in a different order. For example
			// SC_CurOnlineNum has aliasID 1 but methodUtype 26, and onTalk has aliasID 26 but
			// methodUtype 24.
			List<DATATYPE_BASE> args_SC_CurOnlineNum = new List<DATATYPE_BASE>();
			// Id 4 resolves to ENTITY_UTYPE, the shared UINT32 object.
			args_SC_CurOnlineNum.Add(EntityDef.id2datatypes[4]);
			Method mAvatar_SC_CurOnlineNum = new Method();
			mAvatar_SC_CurOnlineNum.name = "SC_CurOnlineNum";
			mAvatar_SC_CurOnlineNum.methodUtype = 26;
			mAvatar_SC_CurOnlineNum.aliasID = 1;
			mAvatar_SC_CurOnlineNum.args = args_SC_CurOnlineNum;
			
			module_Avatar.methods["SC_CurOnlineNum"] = mAvatar_SC_CurOnlineNum;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_SC_CurOnlineNum.aliasID] = mAvatar_SC_CurOnlineNum;
			List<DATATYPE_BASE> args_SC_UnlockFishUpdate = new List<DATATYPE_BASE>();
			// Id 12 is UNICODE.
			args_SC_UnlockFishUpdate.Add(EntityDef.id2datatypes[12]);
			Method mAvatar_SC_UnlockFishUpdate = new Method();
			mAvatar_SC_UnlockFishUpdate.name = "SC_UnlockFishUpdate";
			mAvatar_SC_UnlockFishUpdate.methodUtype = 34;
			mAvatar_SC_UnlockFishUpdate.aliasID = 2;
			mAvatar_SC_UnlockFishUpdate.args = args_SC_UnlockFishUpdate;
			
			module_Avatar.methods["SC_UnlockFishUpdate"] = mAvatar_SC_UnlockFishUpdate;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_SC_UnlockFishUpdate.aliasID] = mAvatar_SC_UnlockFishUpdate;
			List<DATATYPE_BASE> args_SC_UnlockFoodUpdate = new List<DATATYPE_BASE>();
			args_SC_UnlockFoodUpdate.Add(EntityDef.id2datatypes[12]);
			Method mAvatar_SC_UnlockFoodUpdate = new Method();
			mAvatar_SC_UnlockFoodUpdate.name = "SC_UnlockFoodUpdate";
			mAvatar_SC_UnlockFoodUpdate.methodUtype = 37;
			mAvatar_SC_UnlockFoodUpdate.aliasID = 3;
			mAvatar_SC_UnlockFoodUpdate.args = args_SC_UnlockFoodUpdate;
			
			module_Avatar.methods["SC_UnlockFoodUpdate"] = mAvatar_SC_UnlockFoodUpdate;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_SC_UnlockFoodUpdate.aliasID] = mAvatar_SC_UnlockFoodUpdate;
			List<DATATYPE_BASE> args_SC_UnlockGunUpdate = new List<DATATYPE_BASE>();
			// Id 3 is UINT16, registered under its own name.
			args_SC_UnlockGunUpdate.Add(EntityDef.id2datatypes[3]);
			Method mAvatar_SC_UnlockGunUpdate = new Method();
			mAvatar_SC_UnlockGunUpdate.name = "SC_UnlockGunUpdate";
			mAvatar_SC_UnlockGunUpdate.methodUtype = 38;
			mAvatar_SC_UnlockGunUpdate.aliasID = 4;
			mAvatar_SC_UnlockGunUpdate.args = args_SC_UnlockGunUpdate;
			
			module_Avatar.methods["SC_UnlockGunUpdate"] = mAvatar_SC_UnlockGunUpdate;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_SC_UnlockGunUpdate.aliasID] = mAvatar_SC_UnlockGunUpdate;
			List<DATATYPE_BASE> args_SC_UnlockPetUpdate = new List<DATATYPE_BASE>();
			args_SC_UnlockPetUpdate.Add(EntityDef.id2datatypes[12]);
			Method mAvatar_SC_UnlockPetUpdate = new Method();
			mAvatar_SC_UnlockPetUpdate.name = "SC_UnlockPetUpdate";
			mAvatar_SC_UnlockPetUpdate.methodUtype = 35;
			mAvatar_SC_UnlockPetUpdate.aliasID = 5;
			mAvatar_SC_UnlockPetUpdate.args = args_SC_UnlockPetUpdate;
			
			module_Avatar.methods["SC_UnlockPetUpdate"] = mAvatar_SC_UnlockPetUpdate;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_SC_UnlockPetUpdate.aliasID] = mAvatar_SC_UnlockPetUpdate;
			List<DATATYPE_BASE> args_SC_UpdatePlayerHeadId = new List<DATATYPE_BASE>();
			// Id 2 is ENTITY_SUBSTATE over UINT8.
			args_SC_UpdatePlayerHeadId.Add(EntityDef.id2datatypes[2]);
			Method mAvatar_SC_UpdatePlayerHeadId = new Method();
			mAvatar_SC_UpdatePlayerHeadId.name = "SC_UpdatePlayerHeadId";
			mAvatar_SC_UpdatePlayerHeadId.methodUtype = 36;
			mAvatar_SC_UpdatePlayerHeadId.aliasID = 6;
			mAvatar_SC_UpdatePlayerHeadId.args = args_SC_UpdatePlayerHeadId;
			
			module_Avatar.methods["SC_UpdatePlayerHeadId"] = mAvatar_SC_UpdatePlayerHeadId;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_SC_UpdatePlayerHeadId.aliasID] = mAvatar_SC_UpdatePlayerHeadId;
			List<DATATYPE_BASE> args_SC_reqOpenClose = new List<DATATYPE_BASE>();
			args_SC_reqOpenClose.Add(EntityDef.id2datatypes[2]);
			Method mAvatar_SC_reqOpenClose = new Method();
			mAvatar_SC_reqOpenClose.name = "SC_reqOpenClose";
			mAvatar_SC_reqOpenClose.methodUtype = 49;
			mAvatar_SC_reqOpenClose.aliasID = 7;
			mAvatar_SC_reqOpenClose.args = args_SC_reqOpenClose;
			
			module_Avatar.methods["SC_reqOpenClose"] = mAvatar_SC_reqOpenClose;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_SC_reqOpenClose.aliasID] = mAvatar_SC_reqOpenClose;
			List<DATATYPE_BASE> args_SC_reqUpdateBasicInfo = new List<DATATYPE_BASE>();
			// UNICODE then UINT8, the same argument types in the same order as
			// CS_reqUpdateBasicInfo below.
			args_SC_reqUpdateBasicInfo.Add(EntityDef.id2datatypes[12]);
			args_SC_reqUpdateBasicInfo.Add(EntityDef.id2datatypes[2]);
			Method mAvatar_SC_reqUpdateBasicInfo = new Method();
			mAvatar_SC_reqUpdateBasicInfo.name = "SC_reqUpdateBasicInfo";
			mAvatar_SC_reqUpdateBasicInfo.methodUtype = 48;
			mAvatar_SC_reqUpdateBasicInfo.aliasID = 8;
			mAvatar_SC_reqUpdateBasicInfo.args = args_SC_reqUpdateBasicInfo;
			
			module_Avatar.methods["SC_reqUpdateBasicInfo"] = mAvatar_SC_reqUpdateBasicInfo;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_SC_reqUpdateBasicInfo.aliasID] = mAvatar_SC_reqUpdateBasicInfo;
			List<DATATYPE_BASE> args_SC_reqUpdateCoin = new List<DATATYPE_BASE>();
			// Id 5 is UID over UINT64. The base method CS_reqUpdateCoin further down instead takes
			// id 8, ENTITY_FORBIDS over INT32, so the two directions use different integer widths.
			args_SC_reqUpdateCoin.Add(EntityDef.id2datatypes[5]);
			Method mAvatar_SC_reqUpdateCoin = new Method();
			mAvatar_SC_reqUpdateCoin.name = "SC_reqUpdateCoin";
			mAvatar_SC_reqUpdateCoin.methodUtype = 44;
			mAvatar_SC_reqUpdateCoin.aliasID = 9;
			mAvatar_SC_reqUpdateCoin.args = args_SC_reqUpdateCoin;
			
			module_Avatar.methods["SC_reqUpdateCoin"] = mAvatar_SC_reqUpdateCoin;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_SC_reqUpdateCoin.aliasID] = mAvatar_SC_reqUpdateCoin;
			List<DATATYPE_BASE> args_SC_reqUpdateDimond = new List<DATATYPE_BASE>();
			// Id 8 is ENTITY_FORBIDS over INT32; CS_reqUpdateDimond below takes the same type.
			args_SC_reqUpdateDimond.Add(EntityDef.id2datatypes[8]);
			Method mAvatar_SC_reqUpdateDimond = new Method();
			mAvatar_SC_reqUpdateDimond.name = "SC_reqUpdateDimond";
			mAvatar_SC_reqUpdateDimond.methodUtype = 45;
			mAvatar_SC_reqUpdateDimond.aliasID = 10;
			mAvatar_SC_reqUpdateDimond.args = args_SC_reqUpdateDimond;
			
			module_Avatar.methods["SC_reqUpdateDimond"] = mAvatar_SC_reqUpdateDimond;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_SC_reqUpdateDimond.aliasID] = mAvatar_SC_reqUpdateDimond;
			List<DATATYPE_BASE> args_SC_sendCSJVedioRewardTime = new List<DATATYPE_BASE>();
			args_SC_sendCSJVedioRewardTime.Add(EntityDef.id2datatypes[4]);
			Method mAvatar_SC_sendCSJVedioRewardTime = new Method();
			mAvatar_SC_sendCSJVedioRewardTime.name = "SC_sendCSJVedioRewardTime";
			mAvatar_SC_sendCSJVedioRewardTime.methodUtype = 32;
			mAvatar_SC_sendCSJVedioRewardTime.aliasID = 11;
			mAvatar_SC_sendCSJVedioRewardTime.args = args_SC_sendCSJVedioRewardTime;
			
			module_Avatar.methods["SC_sendCSJVedioRewardTime"] = mAvatar_SC_sendCSJVedioRewardTime;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_SC_sendCSJVedioRewardTime.aliasID] = mAvatar_SC_sendCSJVedioRewardTime;
			List<DATATYPE_BASE> args_SC_sendDailyCheckInInfo = new List<DATATYPE_BASE>();
			// Three ENTITY_SUBSTATE (UINT8) arguments, each a lookup of the same shared object.
			args_SC_sendDailyCheckInInfo.Add(EntityDef.id2datatypes[2]);
			args_SC_sendDailyCheckInInfo.Add(EntityDef.id2datatypes[2]);
			args_SC_sendDailyCheckInInfo.Add(EntityDef.id2datatypes[2]);
			Method mAvatar_SC_sendDailyCheckInInfo = new Method();
			mAvatar_SC_sendDailyCheckInInfo.name = "SC_sendDailyCheckInInfo";
			mAvatar_SC_sendDailyCheckInInfo.methodUtype = 40;
			mAvatar_SC_sendDailyCheckInInfo.aliasID = 12;
			mAvatar_SC_sendDailyCheckInInfo.args = args_SC_sendDailyCheckInInfo;
			
			module_Avatar.methods["SC_sendDailyCheckInInfo"] = mAvatar_SC_sendDailyCheckInInfo;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_SC_sendDailyCheckInInfo.aliasID] = mAvatar_SC_sendDailyCheckInInfo;
			List<DATATYPE_BASE> args_SC_sendDailyUpdateStatus = new List<DATATYPE_BASE>();
			args_SC_sendDailyUpdateStatus.Add(EntityDef.id2datatypes[2]);
			Method mAvatar_SC_sendDailyUpdateStatus = new Method();
			mAvatar_SC_sendDailyUpdateStatus.name = "SC_sendDailyUpdateStatus";
			mAvatar_SC_sendDailyUpdateStatus.methodUtype = 41;
			mAvatar_SC_sendDailyUpdateStatus.aliasID = 13;
			mAvatar_SC_sendDailyUpdateStatus.args = args_SC_sendDailyUpdateStatus;
			
			module_Avatar.methods["SC_sendDailyUpdateStatus"] = mAvatar_SC_sendDailyUpdateStatus;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_SC_sendDailyUpdateStatus.aliasID] = mAvatar_SC_sendDailyUpdateStatus;
			List<DATATYPE_BASE> args_SC_sendFishes = new List<DATATYPE_BASE>();
			// Id 29 is FISH_DATA_LIST, one of the composite types that initDefTypes creates as its
			// own instance.
			args_SC_sendFishes.Add(EntityDef.id2datatypes[29]);
			Method mAvatar_SC_sendFishes = new Method();
			mAvatar_SC_sendFishes.name = "SC_sendFishes";
			mAvatar_SC_sendFishes.methodUtype = 46;
			mAvatar_SC_sendFishes.aliasID = 14;
			mAvatar_SC_sendFishes.args = args_SC_sendFishes;
			
			module_Avatar.methods["SC_sendFishes"] = mAvatar_SC_sendFishes;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_SC_sendFishes.aliasID] = mAvatar_SC_sendFishes;
			List<DATATYPE_BASE> args_SC_sendGDTVedioRewardTime = new List<DATATYPE_BASE>();
			args_SC_sendGDTVedioRewardTime.Add(EntityDef.id2datatypes[4]);
			Method mAvatar_SC_sendGDTVedioRewardTime = new Method();
			mAvatar_SC_sendGDTVedioRewardTime.name = "SC_sendGDTVedioRewardTime";
			mAvatar_SC_sendGDTVedioRewardTime.methodUtype = 33;
			mAvatar_SC_sendGDTVedioRewardTime.aliasID = 15;
			mAvatar_SC_sendGDTVedioRewardTime.args = args_SC_sendGDTVedioRewardTime;
			
			module_Avatar.methods["SC_sendGDTVedioRewardTime"] = mAvatar_SC_sendGDTVedioRewardTime;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_SC_sendGDTVedioRewardTime.aliasID] = mAvatar_SC_sendGDTVedioRewardTime;
			List<DATATYPE_BASE> args_SC_sendHeartBeatTime = new List<DATATYPE_BASE>();
			// Id 8, INT32 through the ENTITY_FORBIDS alias.
			args_SC_sendHeartBeatTime.Add(EntityDef.id2datatypes[8]);
			Method mAvatar_SC_sendHeartBeatTime = new Method();
			mAvatar_SC_sendHeartBeatTime.name = "SC_sendHeartBeatTime";
			mAvatar_SC_sendHeartBeatTime.methodUtype = 25;
			mAvatar_SC_sendHeartBeatTime.aliasID = 16;
			mAvatar_SC_sendHeartBeatTime.args = args_SC_sendHeartBeatTime;
			
			module_Avatar.methods["SC_sendHeartBeatTime"] = mAvatar_SC_sendHeartBeatTime;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_SC_sendHeartBeatTime.aliasID] = mAvatar_SC_sendHeartBeatTime;
			// Ten arguments. Traced through initDefTypes, ids 12, 4, 5, 4, 3, 4, 3, 2, 2, 2 give
			// UNICODE, UINT32, UINT64, UINT32, UINT16, UINT32, UINT16 and three UINT8. The list
			// keeps that order.
			List<DATATYPE_BASE> args_SC_sendMyPlayerData = new List<DATATYPE_BASE>();
			args_SC_sendMyPlayerData.Add(EntityDef.id2datatypes[12]);
			args_SC_sendMyPlayerData.Add(EntityDef.id2datatypes[4]);
			args_SC_sendMyPlayerData.Add(EntityDef.id2datatypes[5]);
			args_SC_sendMyPlayerData.Add(EntityDef.id2datatypes[4]);
			args_SC_sendMyPlayerData.Add(EntityDef.id2datatypes[3]);
			args_SC_sendMyPlayerData.Add(EntityDef.id2datatypes[4]);
			args_SC_sendMyPlayerData.Add(EntityDef.id2datatypes[3]);
			args_SC_sendMyPlayerData.Add(EntityDef.id2datatypes[2]);
			args_SC_sendMyPlayerData.Add(EntityDef.id2datatypes[2]);
			args_SC_sendMyPlayerData.Add(EntityDef.id2datatypes[2]);
			Method mAvatar_SC_sendMyPlayerData = new Method();
			mAvatar_SC_sendMyPlayerData.name = "SC_sendMyPlayerData";
			mAvatar_SC_sendMyPlayerData.methodUtype = 29;
			mAvatar_SC_sendMyPlayerData.aliasID = 17;
			mAvatar_SC_sendMyPlayerData.args = args_SC_sendMyPlayerData;
			
			module_Avatar.methods["SC_sendMyPlayerData"] = mAvatar_SC_sendMyPlayerData;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_SC_sendMyPlayerData.aliasID] = mAvatar_SC_sendMyPlayerData;
			List<DATATYPE_BASE> args_SC_sendMyRank = new List<DATATYPE_BASE>();
			// Three UINT16 arguments.
			args_SC_sendMyRank.Add(EntityDef.id2datatypes[3]);
			args_SC_sendMyRank.Add(EntityDef.id2datatypes[3]);
			args_SC_sendMyRank.Add(EntityDef.id2datatypes[3]);
			Method mAvatar_SC_sendMyRank = new Method();
			mAvatar_SC_sendMyRank.name = "SC_sendMyRank";
			mAvatar_SC_sendMyRank.methodUtype = 28;
			mAvatar_SC_sendMyRank.aliasID = 18;
			mAvatar_SC_sendMyRank.args = args_SC_sendMyRank;
			
			module_Avatar.methods["SC_sendMyRank"] = mAvatar_SC_sendMyRank;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_SC_sendMyRank.aliasID] = mAvatar_SC_sendMyRank;
			List<DATATYPE_BASE> args_SC_sendProvinceInfo = new List<DATATYPE_BASE>();
			// Id 35 is PROVINCEDATA_LIST, a composite instance.
			args_SC_sendProvinceInfo.Add(EntityDef.id2datatypes[35]);
			Method mAvatar_SC_sendProvinceInfo = new Method();
			mAvatar_SC_sendProvinceInfo.name = "SC_sendProvinceInfo";
			mAvatar_SC_sendProvinceInfo.methodUtype = 43;
			mAvatar_SC_sendProvinceInfo.aliasID = 19;
			mAvatar_SC_sendProvinceInfo.args = args_SC_sendProvinceInfo;
			
			module_Avatar.methods["SC_sendProvinceInfo"] = mAvatar_SC_sendProvinceInfo;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_SC_sendProvinceInfo.aliasID] = mAvatar_SC_sendProvinceInfo;
			List<DATATYPE_BASE> args_SC_sendRankList = new List<DATATYPE_BASE>();
			// Id 32 is RANKDATA_LIST, followed by two UINT16 values and one UINT8.
			args_SC_sendRankList.Add(EntityDef.id2datatypes[32]);
			args_SC_sendRankList.Add(EntityDef.id2datatypes[3]);
			args_SC_sendRankList.Add(EntityDef.id2datatypes[3]);
			args_SC_sendRankList.Add(EntityDef.id2datatypes[2]);
			Method mAvatar_SC_sendRankList = new Method();
			mAvatar_SC_sendRankList.name = "SC_sendRankList";
			mAvatar_SC_sendRankList.methodUtype = 27;
			mAvatar_SC_sendRankList.aliasID = 20;
			mAvatar_SC_sendRankList.args = args_SC_sendRankList;
			
			module_Avatar.methods["SC_sendRankList"] = mAvatar_SC_sendRankList;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_SC_sendRankList.aliasID] = mAvatar_SC_sendRankList;
			List<DATATYPE_BASE> args_SC_sendReward = new List<DATATYPE_BASE>();
			// Two UINT8 values, then one UINT32.
			args_SC_sendReward.Add(EntityDef.id2datatypes[2]);
			args_SC_sendReward.Add(EntityDef.id2datatypes[2]);
			args_SC_sendReward.Add(EntityDef.id2datatypes[4]);
			Method mAvatar_SC_sendReward = new Method();
			mAvatar_SC_sendReward.name = "SC_sendReward";
			mAvatar_SC_sendReward.methodUtype = 42;
			mAvatar_SC_sendReward.aliasID = 21;
			mAvatar_SC_sendReward.args = args_SC_sendReward;
			
			module_Avatar.methods["SC_sendReward"] = mAvatar_SC_sendReward;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_SC_sendReward.aliasID] = mAvatar_SC_sendReward;
			List<DATATYPE_BASE> args_SC_sendTalkResponse = new List<DATATYPE_BASE>();
			// Id 37 is a single TALK_INFO composite, not the TALK_INFO_LIST type registered under
			// id 38.
			args_SC_sendTalkResponse.Add(EntityDef.id2datatypes[37]);
			Method mAvatar_SC_sendTalkResponse = new Method();
			mAvatar_SC_sendTalkResponse.name = "SC_sendTalkResponse";
			mAvatar_SC_sendTalkResponse.methodUtype = 39;
			mAvatar_SC_sendTalkResponse.aliasID = 22;
			mAvatar_SC_sendTalkResponse.args = args_SC_sendTalkResponse;
			
			module_Avatar.methods["SC_sendTalkResponse"] = mAvatar_SC_sendTalkResponse;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_SC_sendTalkResponse.aliasID] = mAvatar_SC_sendTalkResponse;
			List<DATATYPE_BASE> args_SC_sendUnlockAutoFeed = new List<DATATYPE_BASE>();
			args_SC_sendUnlockAutoFeed.Add(EntityDef.id2datatypes[2]);
			Method mAvatar_SC_sendUnlockAutoFeed = new Method();
			mAvatar_SC_sendUnlockAutoFeed.name = "SC_sendUnlockAutoFeed";
			mAvatar_SC_sendUnlockAutoFeed.methodUtype = 30;
			mAvatar_SC_sendUnlockAutoFeed.aliasID = 23;
			mAvatar_SC_sendUnlockAutoFeed.args = args_SC_sendUnlockAutoFeed;
			
			module_Avatar.methods["SC_sendUnlockAutoFeed"] = mAvatar_SC_sendUnlockAutoFeed;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_SC_sendUnlockAutoFeed.aliasID] = mAvatar_SC_sendUnlockAutoFeed;
			List<DATATYPE_BASE> args_SC_sendUnlockAutoPickUp = new List<DATATYPE_BASE>();
			args_SC_sendUnlockAutoPickUp.Add(EntityDef.id2datatypes[2]);
			Method mAvatar_SC_sendUnlockAutoPickUp = new Method();
			mAvatar_SC_sendUnlockAutoPickUp.name = "SC_sendUnlockAutoPickUp";
			mAvatar_SC_sendUnlockAutoPickUp.methodUtype = 31;
			mAvatar_SC_sendUnlockAutoPickUp.aliasID = 24;
			mAvatar_SC_sendUnlockAutoPickUp.args = args_SC_sendUnlockAutoPickUp;
			
			module_Avatar.methods["SC_sendUnlockAutoPickUp"] = mAvatar_SC_sendUnlockAutoPickUp;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_SC_sendUnlockAutoPickUp.aliasID] = mAvatar_SC_sendUnlockAutoPickUp;
			List<DATATYPE_BASE> args_SC_sendWarning = new List<DATATYPE_BASE>();
			args_SC_sendWarning.Add(EntityDef.id2datatypes[12]);
			Method mAvatar_SC_sendWarning = new Method();
			mAvatar_SC_sendWarning.name = "SC_sendWarning";
			mAvatar_SC_sendWarning.methodUtype = 47;
			mAvatar_SC_sendWarning.aliasID = 25;
			mAvatar_SC_sendWarning.args = args_SC_sendWarning;
			
			module_Avatar.methods["SC_sendWarning"] = mAvatar_SC_sendWarning;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_SC_sendWarning.aliasID] = mAvatar_SC_sendWarning;
			// onTalk has no SC_ prefix but is registered exactly like the aliased methods above,
			// with aliasID 26 and one UNICODE argument.
			List<DATATYPE_BASE> args_onTalk = new List<DATATYPE_BASE>();
			args_onTalk.Add(EntityDef.id2datatypes[12]);
			Method mAvatar_onTalk = new Method();
			mAvatar_onTalk.name = "onTalk";
			mAvatar_onTalk.methodUtype = 24;
			mAvatar_onTalk.aliasID = 26;
			mAvatar_onTalk.args = args_onTalk;
			
			module_Avatar.methods["onTalk"] = mAvatar_onTalk;
			module_Avatar.useMethodDescrAlias = true;
			module_Avatar.idmethods[(ushort)mAvatar_onTalk.aliasID] = mAvatar_onTalk;
			// From here on every Avatar method has aliasID -1 and is stored through base_methods,
			// keyed by methodUtype 4 to 23. CS_DonateMoney takes three UINT32 values.
			List<DATATYPE_BASE> args_CS_DonateMoney = new List<DATATYPE_BASE>();
			args_CS_DonateMoney.Add(EntityDef.id2datatypes[4]);
			args_CS_DonateMoney.Add(EntityDef.id2datatypes[4]);
			args_CS_DonateMoney.Add(EntityDef.id2datatypes[4]);
			Method mAvatar_CS_DonateMoney = new Method();
			mAvatar_CS_DonateMoney.name = "CS_DonateMoney";
			mAvatar_CS_DonateMoney.methodUtype = 4;
			mAvatar_CS_DonateMoney.aliasID = -1;
			mAvatar_CS_DonateMoney.args = args_CS_DonateMoney;
			
			module_Avatar.methods["CS_DonateMoney"] = mAvatar_CS_DonateMoney;
			module_Avatar.base_methods["CS_DonateMoney"] = mAvatar_CS_DonateMoney;
			module_Avatar.idbase_methods[mAvatar_CS_DonateMoney.methodUtype] = mAvatar_CS_DonateMoney;
			List<DATATYPE_BASE> args_CS_UnlockFish = new List<DATATYPE_BASE>();
			// One UINT16 argument; the other unlock requests below have the same single UINT16
			// argument.
			args_CS_UnlockFish.Add(EntityDef.id2datatypes[3]);
			Method mAvatar_CS_UnlockFish = new Method();
			mAvatar_CS_UnlockFish.name = "CS_UnlockFish";
			mAvatar_CS_UnlockFish.methodUtype = 6;
			mAvatar_CS_UnlockFish.aliasID = -1;
			mAvatar_CS_UnlockFish.args = args_CS_UnlockFish;
			
			module_Avatar.methods["CS_UnlockFish"] = mAvatar_CS_UnlockFish;
			module_Avatar.base_methods["CS_UnlockFish"] = mAvatar_CS_UnlockFish;
			module_Avatar.idbase_methods[mAvatar_CS_UnlockFish.methodUtype] = mAvatar_CS_UnlockFish;
			List<DATATYPE_BASE> args_CS_UnlockFood = new List<DATATYPE_BASE>();
			args_CS_UnlockFood.Add(EntityDef.id2datatypes[3]);
			Method mAvatar_CS_UnlockFood = new Method();
			mAvatar_CS_UnlockFood.name = "CS_UnlockFood";
			mAvatar_CS_UnlockFood.methodUtype = 8;
			mAvatar_CS_UnlockFood.aliasID = -1;
			mAvatar_CS_UnlockFood.args = args_CS_UnlockFood;
			
			module_Avatar.methods["CS_UnlockFood"] = mAvatar_CS_UnlockFood;
			module_Avatar.base_methods["CS_UnlockFood"] = mAvatar_CS_UnlockFood;
			module_Avatar.idbase_methods[mAvatar_CS_UnlockFood.methodUtype] = mAvatar_CS_UnlockFood;
			List<DATATYPE_BASE> args_CS_UnlockGun = new List<DATATYPE_BASE>();
			args_CS_UnlockGun.Add(EntityDef.id2datatypes[3]);
			Method mAvatar_CS_UnlockGun = new Method();
			mAvatar_CS_UnlockGun.name = "CS_UnlockGun";
			mAvatar_CS_UnlockGun.methodUtype = 9;
			mAvatar_CS_UnlockGun.aliasID = -1;
			mAvatar_CS_UnlockGun.args = args_CS_UnlockGun;
			
			module_Avatar.methods["CS_UnlockGun"] = mAvatar_CS_UnlockGun;
			module_Avatar.base_methods["CS_UnlockGun"] = mAvatar_CS_UnlockGun;
			module_Avatar.idbase_methods[mAvatar_CS_UnlockGun.methodUtype] = mAvatar_CS_UnlockGun;
			List<DATATYPE_BASE> args_CS_UnlockPet = new List<DATATYPE_BASE>();
			args_CS_UnlockPet.Add(EntityDef.id2datatypes[3]);
			Method mAvatar_CS_UnlockPet = new Method();
			mAvatar_CS_UnlockPet.name = "CS_UnlockPet";
			mAvatar_CS_UnlockPet.methodUtype = 7;
			mAvatar_CS_UnlockPet.aliasID = -1;
			mAvatar_CS_UnlockPet.args = args_CS_UnlockPet;
			
			module_Avatar.methods["CS_UnlockPet"] = mAvatar_CS_UnlockPet;
			module_Avatar.base_methods["CS_UnlockPet"] = mAvatar_CS_UnlockPet;
			module_Avatar.idbase_methods[mAvatar_CS_UnlockPet.methodUtype] = mAvatar_CS_UnlockPet;
			// No arguments, but still given an empty list.
			List<DATATYPE_BASE> args_CS_WatchCSJRewardVideoComplete = new List<DATATYPE_BASE>();
			Method mAvatar_CS_WatchCSJRewardVideoComplete = new Method();
			mAvatar_CS_WatchCSJRewardVideoComplete.name = "CS_WatchCSJRewardVideoComplete";
			mAvatar_CS_WatchCSJRewardVideoComplete.methodUtype = 10;
			mAvatar_CS_WatchCSJRewardVideoComplete.aliasID = -1;
			mAvatar_CS_WatchCSJRewardVideoComplete.args = args_CS_WatchCSJRewardVideoComplete;
			
			module_Avatar.methods["CS_WatchCSJRewardVideoComplete"] = mAvatar_CS_WatchCSJRewardVideoComplete;
			module_Avatar.base_methods["CS_WatchCSJRewardVideoComplete"] = mAvatar_CS_WatchCSJRewardVideoComplete;
			module_Avatar.idbase_methods[mAvatar_CS_WatchCSJRewardVideoComplete.methodUtype] = mAvatar_CS_WatchCSJRewardVideoComplete;
			List<DATATYPE_BASE> args_CS_WatchGDTRewardVideoComplete = new List<DATATYPE_BASE>();
			Method mAvatar_CS_WatchGDTRewardVideoComplete = new Method();
			mAvatar_CS_WatchGDTRewardVideoComplete.name = "CS_WatchGDTRewardVideoComplete";
			mAvatar_CS_WatchGDTRewardVideoComplete.methodUtype = 11;
			mAvatar_CS_WatchGDTRewardVideoComplete.aliasID = -1;
			mAvatar_CS_WatchGDTRewardVideoComplete.args = args_CS_WatchGDTRewardVideoComplete;
			
			module_Avatar.methods["CS_WatchGDTRewardVideoComplete"] = mAvatar_CS_WatchGDTRewardVideoComplete;
			module_Avatar.base_methods["CS_WatchGDTRewardVideoComplete"] = mAvatar_CS_WatchGDTRewardVideoComplete;
			module_Avatar.idbase_methods[mAvatar_CS_WatchGDTRewardVideoComplete.methodUtype] = mAvatar_CS_WatchGDTRewardVideoComplete;
			List<DATATYPE_BASE> args_CS_changeHead = new List<DATATYPE_BASE>();
			// One UINT8 argument.
			args_CS_changeHead.Add(EntityDef.id2datatypes[2]);
			Method mAvatar_CS_changeHead = new Method();
			mAvatar_CS_changeHead.name = "CS_changeHead";
			mAvatar_CS_changeHead.methodUtype = 21;
			mAvatar_CS_changeHead.aliasID = -1;
			mAvatar_CS_changeHead.args = args_CS_changeHead;
			
			module_Avatar.methods["CS_changeHead"] = mAvatar_CS_changeHead;
			module_Avatar.base_methods["CS_changeHead"] = mAvatar_CS_changeHead;
			module_Avatar.idbase_methods[mAvatar_CS_changeHead.methodUtype] = mAvatar_CS_changeHead;
			List<DATATYPE_BASE> args_CS_createFish = new List<DATATYPE_BASE>();
			// A UINT32 followed by a UINT16.
			args_CS_createFish.Add(EntityDef.id2datatypes[4]);
			args_CS_createFish.Add(EntityDef.id2datatypes[3]);
			Method mAvatar_CS_createFish = new Method();
			mAvatar_CS_createFish.name = "CS_createFish";
			mAvatar_CS_createFish.methodUtype = 18;
			mAvatar_CS_createFish.aliasID = -1;
			mAvatar_CS_createFish.args = args_CS_createFish;
			
			module_Avatar.methods["CS_createFish"] = mAvatar_CS_createFish;
			module_Avatar.base_methods["CS_createFish"] = mAvatar_CS_createFish;
			module_Avatar.idbase_methods[mAvatar_CS_createFish.methodUtype] = mAvatar_CS_createFish;
			List<DATATYPE_BASE> args_CS_onClientTalk = new List<DATATYPE_BASE>();
			// One UNICODE argument.
			args_CS_onClientTalk.Add(EntityDef.id2datatypes[12]);
			Method mAvatar_CS_onClientTalk = new Method();
			mAvatar_CS_onClientTalk.name = "CS_onClientTalk";
			mAvatar_CS_onClientTalk.methodUtype = 13;
			mAvatar_CS_onClientTalk.aliasID = -1;
			mAvatar_CS_onClientTalk.args = args_CS_onClientTalk;
			
			module_Avatar.methods["CS_onClientTalk"] = mAvatar_CS_onClientTalk;
			module_Avatar.base_methods["CS_onClientTalk"] = mAvatar_CS_onClientTalk;
			module_Avatar.idbase_methods[mAvatar_CS_onClientTalk.methodUtype] = mAvatar_CS_onClientTalk;
			List<DATATYPE_BASE> args_CS_removeFish = new List<DATATYPE_BASE>();
			// One UINT32 argument.
			args_CS_removeFish.Add(EntityDef.id2datatypes[4]);
			Method mAvatar_CS_removeFish = new Method();
			mAvatar_CS_removeFish.name = "CS_removeFish";
			mAvatar_CS_removeFish.methodUtype = 20;
			mAvatar_CS_removeFish.aliasID = -1;
			mAvatar_CS_removeFish.args = args_CS_removeFish;
			
			module_Avatar.methods["CS_removeFish"] = mAvatar_CS_removeFish;
			module_Avatar.base_methods["CS_removeFish"] = mAvatar_CS_removeFish;
			module_Avatar.idbase_methods[mAvatar_CS_removeFish.methodUtype] = mAvatar_CS_removeFish;
			// The two daily sign-in requests take no arguments.
			List<DATATYPE_BASE> args_CS_reqDailySignIn = new List<DATATYPE_BASE>();
			Method mAvatar_CS_reqDailySignIn = new Method();
			mAvatar_CS_reqDailySignIn.name = "CS_reqDailySignIn";
			mAvatar_CS_reqDailySignIn.methodUtype = 14;
			mAvatar_CS_reqDailySignIn.aliasID = -1;
			mAvatar_CS_reqDailySignIn.args = args_CS_reqDailySignIn;
			
			module_Avatar.methods["CS_reqDailySignIn"] = mAvatar_CS_reqDailySignIn;
			module_Avatar.base_methods["CS_reqDailySignIn"] = mAvatar_CS_reqDailySignIn;
			module_Avatar.idbase_methods[mAvatar_CS_reqDailySignIn.methodUtype] = mAvatar_CS_reqDailySignIn;
			List<DATATYPE_BASE> args_CS_reqGetDailySignInfo = new List<DATATYPE_BASE>();
			Method mAvatar_CS_reqGetDailySignInfo = new Method();
			mAvatar_CS_reqGetDailySignInfo.name = "CS_reqGetDailySignInfo";
			mAvatar_CS_reqGetDailySignInfo.methodUtype = 15;
			mAvatar_CS_reqGetDailySignInfo.aliasID = -1;
			mAvatar_CS_reqGetDailySignInfo.args = args_CS_reqGetDailySignInfo;
			
			module_Avatar.methods["CS_reqGetDailySignInfo"] = mAvatar_CS_reqGetDailySignInfo;
			module_Avatar.base_methods["CS_reqGetDailySignInfo"] = mAvatar_CS_reqGetDailySignInfo;
			module_Avatar.idbase_methods[mAvatar_CS_reqGetDailySignInfo.methodUtype] = mAvatar_CS_reqGetDailySignInfo;
			List<DATATYPE_BASE> args_CS_reqRank = new List<DATATYPE_BASE>();
			// One UINT16 followed by two UINT8 values.
			args_CS_reqRank.Add(EntityDef.id2datatypes[3]);
			args_CS_reqRank.Add(EntityDef.id2datatypes[2]);
			args_CS_reqRank.Add(EntityDef.id2datatypes[2]);
			Method mAvatar_CS_reqRank = new Method();
			mAvatar_CS_reqRank.name = "CS_reqRank";
			mAvatar_CS_reqRank.methodUtype = 12;
			mAvatar_CS_reqRank.aliasID = -1;
			mAvatar_CS_reqRank.args = args_CS_reqRank;
			
			module_Avatar.methods["CS_reqRank"] = mAvatar_CS_reqRank;
			module_Avatar.base_methods["CS_reqRank"] = mAvatar_CS_reqRank;
			module_Avatar.idbase_methods[mAvatar_CS_reqRank.methodUtype] = mAvatar_CS_reqRank;
			List<DATATYPE_BASE> args_CS_reqUpdateBasicInfo = new List<DATATYPE_BASE>();
			args_CS_reqUpdateBasicInfo.Add(EntityDef.id2datatypes[12]);
			args_CS_reqUpdateBasicInfo.Add(EntityDef.id2datatypes[2]);
			Method mAvatar_CS_reqUpdateBasicInfo = new Method();
			mAvatar_CS_reqUpdateBasicInfo.name = "CS_reqUpdateBasicInfo";
			mAvatar_CS_reqUpdateBasicInfo.methodUtype = 5;
			mAvatar_CS_reqUpdateBasicInfo.aliasID = -1;
			mAvatar_CS_reqUpdateBasicInfo.args = args_CS_reqUpdateBasicInfo;
			
			module_Avatar.methods["CS_reqUpdateBasicInfo"] = mAvatar_CS_reqUpdateBasicInfo;
			module_Avatar.base_methods["CS_reqUpdateBasicInfo"] = mAvatar_CS_reqUpdateBasicInfo;
			module_Avatar.idbase_methods[mAvatar_CS_reqUpdateBasicInfo.methodUtype] = mAvatar_CS_reqUpdateBasicInfo;
			List<DATATYPE_BASE> args_CS_reqUpdateCoin = new List<DATATYPE_BASE>();
			// Id 8, INT32; see the note on SC_reqUpdateCoin about the differing widths.
			args_CS_reqUpdateCoin.Add(EntityDef.id2datatypes[8]);
			Method mAvatar_CS_reqUpdateCoin = new Method();
			mAvatar_CS_reqUpdateCoin.name = "CS_reqUpdateCoin";
			mAvatar_CS_reqUpdateCoin.methodUtype = 16;
			mAvatar_CS_reqUpdateCoin.aliasID = -1;
			mAvatar_CS_reqUpdateCoin.args = args_CS_reqUpdateCoin;
			
			module_Avatar.methods["CS_reqUpdateCoin"] = mAvatar_CS_reqUpdateCoin;
			module_Avatar.base_methods["CS_reqUpdateCoin"] = mAvatar_CS_reqUpdateCoin;
			module_Avatar.idbase_methods[mAvatar_CS_reqUpdateCoin.methodUtype] = mAvatar_CS_reqUpdateCoin;
			List<DATATYPE_BASE> args_CS_reqUpdateDimond = new List<DATATYPE_BASE>();
			args_CS_reqUpdateDimond.Add(EntityDef.id2datatypes[8]);
			Method mAvatar_CS_reqUpdateDimond = new Method();
			mAvatar_CS_reqUpdateDimond.name = "CS_reqUpdateDimond";
			mAvatar_CS_reqUpdateDimond.methodUtype = 17;
			mAvatar_CS_reqUpdateDimond.aliasID = -1;
			mAvatar_CS_reqUpdateDimond.args = args_CS_reqUpdateDimond;
			
			module_Avatar.methods["CS_reqUpdateDimond"] = mAvatar_CS_reqUpdateDimond;
			module_Avatar.base_methods["CS_reqUpdateDimond"] = mAvatar_CS_reqUpdateDimond;
			module_Avatar.idbase_methods[mAvatar_CS_reqUpdateDimond.methodUtype] = mAvatar_CS_reqUpdateDimond;
			// The two auto-unlock requests take no arguments.
			List<DATATYPE_BASE> args_CS_unlockAutoFeed = new List<DATATYPE_BASE>();
			Method mAvatar_CS_unlockAutoFeed = new Method();
			mAvatar_CS_unlockAutoFeed.name = "CS_unlockAutoFeed";
			mAvatar_CS_unlockAutoFeed.methodUtype = 22;
			mAvatar_CS_unlockAutoFeed.aliasID = -1;
			mAvatar_CS_unlockAutoFeed.args = args_CS_unlockAutoFeed;
			
			module_Avatar.methods["CS_unlockAutoFeed"] = mAvatar_CS_unlockAutoFeed;
			module_Avatar.base_methods["CS_unlockAutoFeed"] = mAvatar_CS_unlockAutoFeed;
			module_Avatar.idbase_methods[mAvatar_CS_unlockAutoFeed.methodUtype] = mAvatar_CS_unlockAutoFeed;
			List<DATATYPE_BASE> args_CS_unlockAutoPickUp = new List<DATATYPE_BASE>();
			Method mAvatar_CS_unlockAutoPickUp = new Method();
			mAvatar_CS_unlockAutoPickUp.name = "CS_unlockAutoPickUp";
			mAvatar_CS_unlockAutoPickUp.methodUtype = 23;
			mAvatar_CS_unlockAutoPickUp.aliasID = -1;
			mAvatar_CS_unlockAutoPickUp.args = args_CS_unlockAutoPickUp;
			
			module_Avatar.methods["CS_unlockAutoPickUp"] = mAvatar_CS_unlockAutoPickUp;
			module_Avatar.base_methods["CS_unlockAutoPickUp"] = mAvatar_CS_unlockAutoPickUp;
			module_Avatar.idbase_methods[mAvatar_CS_unlockAutoPickUp.methodUtype] = mAvatar_CS_unlockAutoPickUp;
			List<DATATYPE_BASE> args_CS_updateFishLiveTime = new List<DATATYPE_BASE>();
			// Two UINT32 values.
			args_CS_updateFishLiveTime.Add(EntityDef.id2datatypes[4]);
			args_CS_updateFishLiveTime.Add(EntityDef.id2datatypes[4]);
			Method mAvatar_CS_updateFishLiveTime = new Method();
			mAvatar_CS_updateFishLiveTime.name = "CS_updateFishLiveTime";
			mAvatar_CS_updateFishLiveTime.methodUtype = 19;
			mAvatar_CS_updateFishLiveTime.aliasID = -1;
			mAvatar_CS_updateFishLiveTime.args = args_CS_updateFishLiveTime;
			
			module_Avatar.methods["CS_updateFishLiveTime"] = mAvatar_CS_updateFishLiveTime;
			module_Avatar.base_methods["CS_updateFishLiveTime"] = mAvatar_CS_updateFishLiveTime;
			// Last registration. Avatar now holds 3 properties, 26 methods in idmethods and 20 in
			// idbase_methods; all 46 methods are also in methods by name.
			module_Avatar.idbase_methods[mAvatar_CS_updateFishLiveTime.methodUtype] = mAvatar_CS_updateFishLiveTime;
		}
		
		/// <summary>
		/// Gives numeric ids to type names and adds composite types. For a plain alias block,
		/// datatypes[utypeName] is copied into datatypes[aliasName], then id2datatypes[aliasID] and
		/// datatype2id[aliasName] are written from it. The alias therefore shares the built-in
		/// object. From ENTITY_FORBID_COUNTER (id 22) onward, each block creates a new instance
		/// under its own name. Ids are not written in numeric order, and 18, 19, 21, 27, 30, 33 and
		/// 36 get no entry. Every non-null type has bind called at the end.
		/// </summary>
		public static void initDefTypes()
		{
			// Scratch values reused by every block below; each block overwrites all it reads
			// before using it.
			ushort aliasID = 0;
			string aliasName = "";
			string utypeName = "";
			// Reset by every TryGetValue call, so it never carries a type over from the previous
			// block.
			DATATYPE_BASE currDataType = null;

			aliasID = 2;
			aliasName = "ENTITY_SUBSTATE";
			utypeName = "UINT8";
			// TryGetValue sets currDataType to null when the name is absent, so an alias whose
			// base name initDataTypes never registered gets a null entry here instead of throwing.
			EntityDef.datatypes.TryGetValue(utypeName, out currDataType);
			// Stores the base object itself under the alias name. When aliasName equals utypeName,
			// as for "UINT16", the entry is written back onto itself unchanged.
			EntityDef.datatypes[aliasName] = currDataType;
			// Reads back the entry just written; it is the same reference as currDataType.
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			// Trace: "UINT16" resolves to the DATATYPE_UINT16 instance from initDataTypes.
			// id2datatypes[3] then points at it, and datatype2id["UINT16"] becomes 3.
			aliasID = 3;
			aliasName = "UINT16";
			utypeName = "UINT16";
			EntityDef.datatypes.TryGetValue(utypeName, out currDataType);
			EntityDef.datatypes[aliasName] = currDataType;
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			// Trace: datatypes["UID"] becomes the DATATYPE_UINT64 instance, id2datatypes[5] the
			// same object, and datatype2id["UID"] = 5. SC_reqUpdateCoin's argument lookup
			// id2datatypes[5] lands on it.
			aliasID = 5;
			aliasName = "UID";
			utypeName = "UINT64";
			EntityDef.datatypes.TryGetValue(utypeName, out currDataType);
			EntityDef.datatypes[aliasName] = currDataType;
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			// Block order does not follow id order; each block writes its own keys, so reordering
			// blocks changes nothing as long as the ids and names stay distinct.
			aliasID = 4;
			aliasName = "ENTITY_UTYPE";
			utypeName = "UINT32";
			EntityDef.datatypes.TryGetValue(utypeName, out currDataType);
			EntityDef.datatypes[aliasName] = currDataType;
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			aliasID = 6;
			aliasName = "ENTITY_STATE";
			utypeName = "INT8";
			EntityDef.datatypes.TryGetValue(utypeName, out currDataType);
			EntityDef.datatypes[aliasName] = currDataType;
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			aliasID = 7;
			aliasName = "INT16";
			utypeName = "INT16";
			EntityDef.datatypes.TryGetValue(utypeName, out currDataType);
			EntityDef.datatypes[aliasName] = currDataType;
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			aliasID = 8;
			aliasName = "ENTITY_FORBIDS";
			utypeName = "INT32";
			EntityDef.datatypes.TryGetValue(utypeName, out currDataType);
			EntityDef.datatypes[aliasName] = currDataType;
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			aliasID = 9;
			aliasName = "INT64";
			utypeName = "INT64";
			EntityDef.datatypes.TryGetValue(utypeName, out currDataType);
			EntityDef.datatypes[aliasName] = currDataType;
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			// STRING takes id 1.
			aliasID = 1;
			aliasName = "STRING";
			utypeName = "STRING";
			EntityDef.datatypes.TryGetValue(utypeName, out currDataType);
			EntityDef.datatypes[aliasName] = currDataType;
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			// UNICODE takes id 12, the id most text arguments in initScriptModules refer to.
			aliasID = 12;
			aliasName = "UNICODE";
			utypeName = "UNICODE";
			EntityDef.datatypes.TryGetValue(utypeName, out currDataType);
			EntityDef.datatypes[aliasName] = currDataType;
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			aliasID = 13;
			aliasName = "FLOAT";
			utypeName = "FLOAT";
			EntityDef.datatypes.TryGetValue(utypeName, out currDataType);
			EntityDef.datatypes[aliasName] = currDataType;
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			aliasID = 14;
			aliasName = "DOUBLE";
			utypeName = "DOUBLE";
			EntityDef.datatypes.TryGetValue(utypeName, out currDataType);
			EntityDef.datatypes[aliasName] = currDataType;
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			// UID1 is an alias over the PYTHON instance with id 10.
			aliasID = 10;
			aliasName = "UID1";
			utypeName = "PYTHON";
			EntityDef.datatypes.TryGetValue(utypeName, out currDataType);
			EntityDef.datatypes[aliasName] = currDataType;
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			aliasID = 10;
			aliasName = "PY_DICT";
			utypeName = "PY_DICT";
			EntityDef.datatypes.TryGetValue(utypeName, out currDataType);
			EntityDef.datatypes[aliasName] = currDataType;
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			aliasID = 10;
			aliasName = "PY_TUPLE";
			utypeName = "PY_TUPLE";
			EntityDef.datatypes.TryGetValue(utypeName, out currDataType);
			EntityDef.datatypes[aliasName] = currDataType;
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			aliasID = 10;
			aliasName = "PY_LIST";
			utypeName = "PY_LIST";
			EntityDef.datatypes.TryGetValue(utypeName, out currDataType);
			EntityDef.datatypes[aliasName] = currDataType;
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			aliasID = 20;
			aliasName = "ENTITYCALL";
			utypeName = "ENTITYCALL";
			EntityDef.datatypes.TryGetValue(utypeName, out currDataType);
			EntityDef.datatypes[aliasName] = currDataType;
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			aliasID = 11;
			aliasName = "BLOB";
			utypeName = "BLOB";
			EntityDef.datatypes.TryGetValue(utypeName, out currDataType);
			EntityDef.datatypes[aliasName] = currDataType;
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			aliasID = 15;
			aliasName = "VECTOR2";
			utypeName = "VECTOR2";
			EntityDef.datatypes.TryGetValue(utypeName, out currDataType);
			EntityDef.datatypes[aliasName] = currDataType;
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			// DIRECTION3D over VECTOR3 with id 16; the name "VECTOR3" itself receives no id in
			// datatype2id.
			aliasID = 16;
			aliasName = "DIRECTION3D";
			utypeName = "VECTOR3";
			EntityDef.datatypes.TryGetValue(utypeName, out currDataType);
			EntityDef.datatypes[aliasName] = currDataType;
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			aliasID = 17;
			aliasName = "VECTOR4";
			utypeName = "VECTOR4";
			EntityDef.datatypes.TryGetValue(utypeName, out currDataType);
			EntityDef.datatypes[aliasName] = currDataType;
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			// Composite types begin here. There is no utypeName lookup; each gets a new instance
			// reachable only through its own name and id.
			aliasID = 22;
			aliasName = "ENTITY_FORBID_COUNTER";
			EntityDef.datatypes[aliasName] = new DATATYPE_ENTITY_FORBID_COUNTER();
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			aliasID = 23;
			aliasName = "ENTITYID_LIST";
			EntityDef.datatypes[aliasName] = new DATATYPE_ENTITYID_LIST();
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			aliasID = 24;
			aliasName = "AVATAR_DATA";
			EntityDef.datatypes[aliasName] = new DATATYPE_AVATAR_DATA();
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			aliasID = 25;
			aliasName = "AVATAR_INFOS";
			EntityDef.datatypes[aliasName] = new DATATYPE_AVATAR_INFOS();
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			aliasID = 26;
			aliasName = "AVATAR_INFOS_LIST";
			EntityDef.datatypes[aliasName] = new DATATYPE_AVATAR_INFOS_LIST();
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			aliasID = 28;
			aliasName = "FISH_DATA";
			EntityDef.datatypes[aliasName] = new DATATYPE_FISH_DATA();
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			// FISH_DATA_LIST, id 29, is what SC_sendFishes takes as its argument.
			aliasID = 29;
			aliasName = "FISH_DATA_LIST";
			EntityDef.datatypes[aliasName] = new DATATYPE_FISH_DATA_LIST();
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			aliasID = 31;
			aliasName = "RANKDATA";
			EntityDef.datatypes[aliasName] = new DATATYPE_RANKDATA();
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			// RANKDATA_LIST, id 32, is the first argument of SC_sendRankList.
			aliasID = 32;
			aliasName = "RANKDATA_LIST";
			EntityDef.datatypes[aliasName] = new DATATYPE_RANKDATA_LIST();
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			aliasID = 34;
			aliasName = "PROVINCEDATA";
			EntityDef.datatypes[aliasName] = new DATATYPE_PROVINCEDATA();
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			// PROVINCEDATA_LIST, id 35, is the argument of SC_sendProvinceInfo.
			aliasID = 35;
			aliasName = "PROVINCEDATA_LIST";
			EntityDef.datatypes[aliasName] = new DATATYPE_PROVINCEDATA_LIST();
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			// TALK_INFO, id 37, is the argument of SC_sendTalkResponse.
			aliasID = 37;
			aliasName = "TALK_INFO";
			EntityDef.datatypes[aliasName] = new DATATYPE_TALK_INFO();
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;

			aliasID = 38;
			aliasName = "TALK_INFO_LIST";
			EntityDef.datatypes[aliasName] = new DATATYPE_TALK_INFO_LIST();
			EntityDef.id2datatypes[aliasID] = EntityDef.datatypes[aliasName];
			EntityDef.datatype2id[aliasName] = aliasID;
			// Runs only once every name above is registered. Iteration is over names, not distinct
			// objects, so a shared instance is bound once per name pointing at it: the UINT64
			// object under both "UINT64" and "UID". The loop only reads entries, so enumerating
			// Keys while indexing does not alter the collection.
			foreach(var path in EntityDef.datatypes.Keys)
			{
				DATATYPE_BASE datatype = EntityDef.datatypes[path];
				// Null entries are skipped here; they come from an alias lookup that found no base
				// type.
				if(datatype != null)
				{
					datatype.bind();
				}
			}
		}
	}
}
