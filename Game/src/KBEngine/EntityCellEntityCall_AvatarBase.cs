/*
 * Gives an EntityCall subclass whose constructor tags every instance with the cell call type.
 */
namespace KBEngine
{
	using UnityEngine; 
	
	public class EntityCellEntityCall_AvatarBase : EntityCall
	{ 
		public EntityCellEntityCall_AvatarBase(int eid, string ename):base(eid, ename)
		{
			type = EntityCall.ENTITYCALL_TYPE.ENTITYCALL_TYPE_CELL;
		}
	}
}
