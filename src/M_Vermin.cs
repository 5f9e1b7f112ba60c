using UnityEngine;

namespace Assets.Code
{
/// <summary>
/// 1 HP and 1 attack, as T_CommandOfVermin describes. It costs no command, since that trait fills
/// empty slots without checking the command limit.
/// </summary>
public class M_Vermin : Minion
{
    public M_Vermin(Map map) : base(map)
	{
		
	}

	override public string getName()
	{
		return "Vermin";
	}

	override public Sprite getIcon()
	{
		return map.world.textureStore.clear;
	}
	override public Sprite getIconBack()
	{
		return map.world.textureStore.clear;
	}

	override public int getCommandCost()
	{
		return 0;
	}

	public override int getRecruitmentTime()
	{
		return 1;
	}

	override public int getAttack()
	{
		return 1;
	}

	override public int getMaxDefence()
	{
		return 0;
	}

	override public int getMaxHP()
	{
		return 1;
	}

	override public Minion getClone()
	{
		return new M_Vermin(map);
	}
}
}
