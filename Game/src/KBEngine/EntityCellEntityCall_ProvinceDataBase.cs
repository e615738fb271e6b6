/*
 * Declares two EntityCall subclasses that differ only in which side, base or cell, their calls are
 * tagged for.
 */
namespace KBEngine
{
    using UnityEngine;

    public class EntityBaseEntityCall_ProvinceDataBase : EntityCall
    {
        public EntityBaseEntityCall_ProvinceDataBase(int eid, string ename) : base(eid, ename)
        {
            // This is set after the base constructor runs, so this tag is the one that stays.
            type = EntityCall.ENTITYCALL_TYPE.ENTITYCALL_TYPE_BASE;
        }
    }

    public class EntityCellEntityCall_ProvinceDataBase : EntityCall
    {
        public EntityCellEntityCall_ProvinceDataBase(int eid, string ename) : base(eid, ename)
        {
            type = EntityCall.ENTITYCALL_TYPE.ENTITYCALL_TYPE_CELL;
        }
    }

}
