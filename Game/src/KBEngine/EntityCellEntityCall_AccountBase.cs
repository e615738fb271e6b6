/*
 * Defines an EntityCall subclass whose constructor marks each instance with the cell call type.
 */
namespace KBEngine
{
	using UnityEngine; 
	
	public class EntityCellEntityCall_AccountBase : EntityCall
	{ 
		public EntityCellEntityCall_AccountBase(int eid, string ename):base(eid, ename)
		{
			type = EntityCall.ENTITYCALL_TYPE.ENTITYCALL_TYPE_CELL;
		}
	}
}
