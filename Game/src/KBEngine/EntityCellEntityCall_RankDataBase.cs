/*
 * Holds two EntityCall subclasses built from the same id and name arguments, one tagged base and
 * one tagged cell.
 */
namespace KBEngine
{
    using UnityEngine;

    public class EntityBaseEntityCall_RankDataBase : EntityCall
    {
        public EntityBaseEntityCall_RankDataBase(int eid, string ename) : base(eid, ename)
        {
            type = EntityCall.ENTITYCALL_TYPE.ENTITYCALL_TYPE_BASE;
        }
    }

    public class EntityCellEntityCall_RankDataBase : EntityCall
    {
        public EntityCellEntityCall_RankDataBase(int eid, string ename) : base(eid, ename)
        {
            // This overrides whatever type the base constructor left.
            type = EntityCall.ENTITYCALL_TYPE.ENTITYCALL_TYPE_CELL;
        }
    }
    
}
