/*
 * Defines the item model: an abstract Item that each concrete item extends to give its name,
 * description, icons, level and morality. It also offers optional hooks for turn ticks, travel,
 * death, combat, and stat, profile, menace, XP and security adjustments. The base hooks return
 * zero or do nothing, so an item overrides only what it changes. Three static pool methods turn a
 * number into a new item, rolling the number when none is given. The Laughing Tome is the one item
 * with its own state: it drains an unbound holder's sanity, counts turns while bound, and turns
 * into a location property when it escapes, calling purgeExisting first to clear other copies.
 */
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine;
namespace Assets.Code
{
    /// <summary>
    /// Every item keeps its map and a ritual list; subclasses must supply name, short description,
    /// foreground icon, level and morality, and may override any virtual hook, whose base versions
    /// are neutral.
    /// </summary>
    abstract public class Item
    {
        /// <summary>
        /// Values returned by getMorality; six of the items below return MORALITY_EVIL and the rest
        /// MORALITY_NEUTRAL.
        /// </summary>
        public static int MORALITY_NEUTRAL = 0, MORALITY_EVIL = 1;
        /// <summary>
        /// Several items return the literals 1 or 2 from getLevel rather than these names, so
        /// changing the numbers here would silently change the level those items report.
        /// </summary>
        public static int LEVEL_COMMON = 1, LEVEL_RARE = 2, LEVEL_ARTEFACT = 3, LEVEL_NODROP = 4;
        //1 = common, 2 = rare, 3 = artefact, 4 = no drop (it is deleted when you drop it)
        abstract public string getName();
        abstract public string getShortDesc();
        /// <summary>
        /// Needed by almost every override: icons come from map.world.iconStore and tunable numbers
        /// from map.param, so an item built with a null map fails as soon as either is read.
        /// </summary>
        public Map map;
        /// <summary>
        /// Default ritual list handed out by getRituals; it stays empty unless a subclass adds to
        /// it, as I_LaughingTome does in its constructor.
        /// </summary>
        public List<Ritual> challenges = new List<Ritual>();
        public Item(Map map)
        {
            this.map = map;
        }
        /// <summary>
        /// Lots of items are the same, they just use the standard back icon
        /// </summary>
        /// <returns></returns>
        virtual public UnityEngine.Sprite getIconBack()
        {
            return map.world.iconStore.standardBack;
        }
        abstract public UnityEngine.Sprite getIconFore();
        abstract public int getLevel();
        abstract public int getMorality();
        /// <summary>
        /// Called at the end of each turn. Meant to be used for items that have regular effects
        /// </summary>
        virtual public void turnTick(Person owner)
        {

        }
        /// <summary>
        /// Overload for items attached to a subsettlement rather than a person; no item in this
        /// file overrides it.
        /// </summary>
        virtual public void turnTick(Subsettlement sub)
        {

        }
        /// <summary>
        /// The six stat bonus getters return 0 here; an item raises a stat by overriding just that
        /// getter, as I_ConcealedDagger does for intrigue and might.
        /// </summary>
        virtual public int getAttackBonus()
        {
            return 0;
        }
        virtual public int getDefenceBonus()
        {
            return 0;
        }
        virtual public int getCommandBonus()
        {
            return 0;
        }
        virtual public int getIntrigueBonus()
        {
            return 0;
        }
        virtual public int getLoreBonus()
        {
            return 0;
        }
        virtual public int getMightBonus()
        {
            return 0;
        }
        /// <summary>
        /// Maps q to a new common-pool item, from 0 for a shield to 8 for scholar's boots. Passing
        /// q picks a fixed item, for example q = 3 gives I_PlainAxe, while the default -1 rolls
        /// one. Each call builds a fresh instance, so two results never share state.
        /// </summary>
        public static Item getItemFromPool1(Map map, int q = -1)
        {
            if (q == -1)
            {
                // The bound 9 matches the nine branches below; adding an entry without raising it
                // leaves the new item reachable only through an explicit q.
                q = Eleven.random.Next(9);
            }
            if (q == 0)
            {
                return new I_Shield(map);
            }
            else if (q == 1)
            {
                return new I_Flintlock(map);
            }
            else if (q == 2)
            {
                return new I_ConcealedDagger(map);
            }
            else if (q == 3)
            {
                return new I_PlainAxe(map);
            }
            else if (q == 4)
            {
                return new I_ForgettableRing(map);
            }
            else if (q == 5)
            {
                return new I_PotionOfLesserHealing(map);
            }
            else if (q == 6)
            {
                return new I_UnassumingHood(map);
            }
            else if (q == 7)
            {
                return new I_BootsOfWealth(map);
            }
            else if (q == 8)
            {
                return new I_BootsOfXP(map);
            }
            else
            {

                // Any other q, such as 9 or -2, is logged and answered with a shield rather than
                // null, so every call returns an item.
                World.log("Item pool roll fell out of range: " + q.ToString());
                return new I_Shield(map);
            }
        }
        /// <summary>
        /// Second pool of ten entries, from I_PoisonedDagger at 0 to I_Deathstone at 9; the default
        /// roll uses Next(10) to cover them, and out-of-range values fall back to a poisoned
        /// dagger.
        /// </summary>
        public static Item getItemFromPool2(Map map, int q = -1)
        {
            if (q == -1)
            {
                q = Eleven.random.Next(10);
            }
            if (q == 0)
            {
                return new I_PoisonedDagger(map);
            }
            else if (q == 1)
            {
                return new I_DarkStone(map);
            }
            else if (q == 2)
            {
                return new I_StudentsManual(map);
            }
            else if (q == 3)
            {
                return new I_WarAxe(map);
            }
            else if (q == 4)
            {
                return new I_ReliableShield(map);
            }
            else if (q == 5)
            {
                return new I_PortableSkeleton(map);
            }
            else if (q == 6)
            {
                return new I_BagOfPoverty(map);
            }
            else if (q == 7)
            {
                return new I_PotionOfHealing(map);
            }
            else if (q == 8)
            {
                return new I_SkeletonKey(map);
            }
            else if (q == 9)
            {
                return new I_Deathstone(map);
            }
            else
            {

                World.log("Item pool roll fell out of range: " + q.ToString());
                return new I_PoisonedDagger(map);
            }
        }
        /// <summary>
        /// Three-entry pool; unlike the other two, its fallback is entry 1, the Bag of Boundless
        /// Wealth, not entry 0.
        /// </summary>
        public static Item getItemFromPool3(Map map, int q = -1)
        {
            if (q == -1)
            {
                q = Eleven.random.Next(3);
            }
            if (q == 0)
            {
                return new I_ExquisiteMask(map);
            }
            else if (q == 1)
            {
                return new I_BagOfBoundlessWealth(map);
            }
            else if (q == 2)
            {
                return new I_RuinousBlade(map);
            }
            else
            {

                World.log("Item pool roll fell out of range: " + q.ToString());
                return new I_BagOfBoundlessWealth(map);
            }
        }
        /// <summary>
        /// Returns the challenges list itself, not a copy, so a caller that adds or removes rituals
        /// changes the item. The ua argument is unused here; overrides may use it to vary the list.
        /// </summary>
        virtual public List<Ritual> getRituals(UA ua)
        {
            return challenges;
        }

        /// <summary>
        /// Returns an amount to change profile by, given the current value, where 0 means no
        /// change; I_ExquisiteMask scales with current, while I_ForgettableRing returns a flat
        /// amount.
        /// </summary>
        virtual public double getProfileChange(double current)
        {
            return 0;
        }
        /// <summary>
        /// Same contract as getProfileChange, for menace; only I_ExquisiteMask overrides it in this
        /// file.
        /// </summary>
        virtual public double getMenaceChange(double reply)
        {
            return 0;
        }
        /// <summary>
        /// Called after an attack is sent from the triggering unit (who could have died afterwards). Could be used to steal items
        /// or damage the attacker. "Dealt" is the damage in, and "defBefore" is the attacker's defence before they attacked
        /// so that even if they die, their defence can still be read
        /// </summary>
        virtual public void launchAttack(BattleAgents battle, UA me, UA them, int dealt, int defBefore)
        {

        }
        /// <summary>
        /// Combat round hook taking the holder's unit as me and the opponent as them; no item in
        /// this file overrides it.
        /// </summary>
        virtual public void onCombatRound(BattleAgents battleAgents, UA me, UA them)
        {

        }
        /// <summary>
        /// Modifies the XP gained, eg. if a amount is +40 but you are souped up by +10% you gain 44 xp
        /// -40 would be changed to -44 in that case
        /// </summary>
        virtual public int getXPModifier(Person person, int amount)
        {
            return 0;
        }
        /// <summary>
        /// Positive numbers are terrible for you
        /// </summary>
        virtual public int getSecurityChange(Unit u, SettlementHuman h)
        {
            // I_SkeletonKey returns -1 here, lowering security by one.
            return 0;
        }
        /// <summary>
        /// Runs for the holder p on death; I_Deathstone uses it to turn the death into power.
        /// </summary>
        public virtual void onDeath(Person p)
        {

        }
        /// <summary>
        /// Runs for each move of p; both pairs of boots grant their reward here, once per call,
        /// whatever the locations passed.
        /// </summary>
        virtual public void onTravel(Person p, Location current, Location destination)
        {

        }
    }
    /// <summary>
    /// Artefact-level item that adds 2 gold to its holder on each person tick; it reuses the bribe
    /// sprite as its foreground icon.
    /// </summary>
    public class I_BagOfBoundlessWealth:Item
    {
        public I_BagOfBoundlessWealth(Map map) : base(map)
        {

        }
        public override string getName()
        {
            return "Bag of Boundless Wealth";
        }
        public override string getShortDesc()
        {
            return "This bag slowly refills itself with gold, granting the owner an endless stream of wealth. It gives 2 <b>gold</b> per turn to the holder.";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.bribe;
        }


        public override int getLevel()
        {
            return LEVEL_ARTEFACT;
        }

        public override int getMorality()
        {
            return MORALITY_NEUTRAL;
        }
        public override void turnTick(Person owner)
        {
            base.turnTick(owner);
            owner.addGold(2);
        }


    }
    /// <summary>
    /// Cursed item whose level is LEVEL_NODROP, which the level comment above says deletes it when
    /// dropped; each person tick takes 2 gold from the holder.
    /// </summary>
    public class I_BagOfPoverty:Item
    {
        public I_BagOfPoverty(Map map) : base(map)
        {

        }
        public override string getName()
        {
            return "Jar of Poverty";
        }
        public override string getShortDesc()
        {
            return "[CURSED] This cracked clay amphora seems to devour its carrier's wealth, yet a hero you give it to will find it strangely hard to drop. It takes 2 <b>gold</b> per turn from the holder.";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.i_bagOfPoverty;
        }


        public override int getLevel()
        {
            return LEVEL_NODROP;
        }

        public override int getMorality()
        {
            return MORALITY_EVIL;
        }
        public override void turnTick(Person owner)
        {
            base.turnTick(owner);
            // Passes a negative amount; whether gold can go below zero is decided by addGold.
            owner.addGold(-2);
        }
    }
    /// <summary>
    /// Level is the literal 1, the value of LEVEL_COMMON, and the reward comes from onTravel rather
    /// than turnTick.
    /// </summary>
    public class I_BootsOfWealth:Item
    {
        public I_BootsOfWealth(Map map) : base(map)
        {

        }
        public override string getName()
        {
            return "Boots of Wealth";
        }
        public override string getShortDesc()
        {
            return "The wearer of these boots just can't stop finding gold pieces on the ground as they walk. Gain 1 <b>gold</b> every time you move";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.i_bootsOfGold;
        }


        public override int getLevel()
        {
            return 1;
        }

        public override int getMorality()
        {
            return MORALITY_NEUTRAL;
        }

        public override void onTravel(Person p, Location current, Location destination)
        {
            base.onTravel(p, current, destination);
            p.addGold(1);
        }
    }
    public class I_BootsOfXP : Item
    {
        public I_BootsOfXP(Map map) : base(map)
        {

        }
        public override string getName()
        {
            return "Boots of the Scholar";
        }
        public override string getShortDesc()
        {
            // The XP figure is read from map.param each time the description is built, so text and
            // effect stay in step if the parameter changes.
            return "These wearer of these boots gains insight from their travels. Gain " + map.param.item_bootsOfXP.ToString() + " <b>XP</b> every time you move";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.i_bootsOfXP;
        }


        public override int getLevel()
        {
            return 1;
        }

        public override int getMorality()
        {
            return MORALITY_NEUTRAL;
        }

        public override void onTravel(Person p, Location current, Location destination)
        {
            base.onTravel(p, current, destination);
            p.receiveXP(map.param.item_bootsOfXP);
        }
    }
    /// <summary>
    /// Rare-level item, literal 2, that raises two stats at once by overriding both the intrigue
    /// and might getters.
    /// </summary>
    public class I_ConcealedDagger:Item
    {
        public I_ConcealedDagger(Map map) : base(map)
        {

        }
        public override string getName()
        {
            return "Concealed Dagger";
        }
        public override string getShortDesc()
        {
            return "A dagger can be quite the useful tool, especially if your opponent does not know you have one ready to hand. Grants +1 <b>intrigue</b>, +1 <b>might</b>"; 
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.i_concealedDagger;
        }


        public override int getLevel()
        {
            return 2;
        }

        public override int getMorality()
        {
            return MORALITY_NEUTRAL;
        }

        public override int getIntrigueBonus()
        {
            return 1;
        }
        public override int getMightBonus()
        {
            return 1;
        }
    }
    public class I_DarkStone : Item
    {
        public I_DarkStone(Map map) : base(map)
        {

        }
        public override string getName()
        {
            return "Dark Stone";
        }
        public override string getShortDesc()
        {
            return "The sun shines less brightly on whoever carries this stone. Increases the shadow in the location this person is in by 1% every turn (works on heroes, rulers and agents)";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.i_darkStone;
        }
        public override int getLevel()
        {
            return LEVEL_RARE;
        }

        public override int getMorality()
        {
            return MORALITY_EVIL;
        }

        public override void turnTick(Person owner)
        {
            base.turnTick(owner);
            // Only a location whose settlement is a SettlementHuman gains shadow; a holder with no
            // location, or at any other kind of settlement, causes nothing.
            if (owner.getLocation() != null
                && owner.getLocation().settlement is SettlementHuman h)
            {
                // Adds 0.01 and clamps to 1: shadow at 0.995 becomes 1.005 and is cut to 1, and
                // shadow already at 1 stays there.
                h.shadow += 0.01;
                if (h.shadow > 1)
                {
                    h.shadow = 1;
                }
            }

        }
    }
    public class I_Deathstone:Item
    {
        public I_Deathstone(Map map) : base(map)
        {

        }
        public override string getName()
        {
            return "Deathstone";
        }
        public override string getShortDesc()
        {
            return "This stone harvests the soul of the bearer when they die and funnels their essence to the darker powers. When the holder dies, gain " + map.param.item_deathstone.ToString() + " <b>power</b>";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.i_deathstone;
        }


        public override int getLevel()
        {
            return 2;
        }

        public override int getMorality()
        {
            return MORALITY_EVIL;
        }
        public override void onDeath(Person p)
        {
            base.onDeath(p);
            // Power rises by the parameter and is capped at getMaxPower; for example power 95, max
            // 100 and a parameter of 10 gives 105, which is cut back to 100.
            p.map.overmind.power += map.param.item_deathstone;
            if (p.map.overmind.power > map.overmind.getMaxPower())
            {
                p.map.overmind.power = map.overmind.getMaxPower();
            }
            // The message reports the full parameter even when the cap absorbed part of it.
            map.addUnifiedMessage(p, null, "Deathstone", "The Deathstone carried by " + p.getName() + " absorbs the essence of their death, and increases your power by " + map.param.item_deathstone.ToString(), UnifiedMessage.messageType.DEATHSTONE);
        }
    }
    public class I_ExquisiteMask : Item
    {
        public I_ExquisiteMask(Map map) : base(map)
        {

        }
        public override string getName()
        {
            return "Exquisite Mask";
        }
        public override string getShortDesc()
        {
            return "This mask is beautifully crafted from porcelain and silks, and shimmers with odd magics. The wearer will have " + ((int)(map.param.item_exquisiteMaskProfile * 100)).ToString() + "% <b>profile</b> but " + ((int)(map.param.item_exquisiteMaskMenace * 100)).ToString() + "% <b>menace</b>";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.i_exquisiteMask;
        }


        public override int getLevel()
        {
            return LEVEL_ARTEFACT;
        }

        public override int getMorality()
        {
            return MORALITY_NEUTRAL;
        }

        /// <summary>
        /// Turns the mask's multiplier into a delta: with a multiplier of 0.5 and current profile
        /// 40 it returns (0.5 - 1) * 40 = -20, so a caller adding it ends at 20, matching the 50%
        /// the description shows.
        /// </summary>
        public override double getProfileChange(double current)
        {
            double q = map.param.item_exquisiteMaskProfile - 1;
            return q * current;
        }
        /// <summary>
        /// Same shape for menace: a multiplier of 2 with current 10 returns 10, doubling the value
        /// once added.
        /// </summary>
        public override double getMenaceChange(double current)
        {
            double q = map.param.item_exquisiteMaskMenace - 1;
            return q * current;
        }
    }
    public class I_Flintlock:Item
    {
        public I_Flintlock(Map map) : base(map)
        {

        }
        public override string getName()
        {
            return "Flintlock Pistol";
        }
        public override string getShortDesc()
        {
            return "Slow to reload, and not the most accurate, but useful in a pinch. Grants +1 <b>attack</b>";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.i_flintlock;
        }
        public override int getLevel()
        {
            return 1;
        }

        public override int getMorality()
        {
            return MORALITY_NEUTRAL;
        }

        public override int getAttackBonus()
        {
            return 1;
        }
    }
    public class I_ForgettableRing : Item
    {
        public I_ForgettableRing(Map map) : base(map)
        {

        }
        public override string getName()
        {
            return "Forgettable Ring";
        }
        public override string getShortDesc()
        {
            return "For some reason this ring is hard to remember, its mundane nature seemingly carrying over to its wearer, whose face seems to slip the memory of all who see them as soon as they are gone. " + map.param.item_forgettableRing.ToString() + " <b>profile</b>";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.i_forgettableRing;
        }
        public override int getLevel()
        {
            return 1;
        }
        public override int getMorality()
        {
            return MORALITY_EVIL;
        }
        public override double getProfileChange(double current)
        {
            // Ignores current and returns the parameter as a fixed amount, the same number the
            // description shows.
            return map.param.item_forgettableRing;
        }
    }
    public class I_HordeBanner:Item
    {
        /// <summary>
        /// The orc group the banner commands; its name feeds the item's name and description.
        /// </summary>
        public SG_Orc orcs;
        public List<Ritual> rituals = new List<Ritual>();
        /// <summary>
        /// Builds the attack and cease-war rituals once, tied to location l and to this banner, so
        /// they keep the location given at creation.
        /// </summary>
        public I_HordeBanner(Map map, SG_Orc orcs, Location l):base(map)
        {
            this.orcs = orcs;
            rituals.Add(new Rti_Orc_AttackHere(l,this));
            rituals.Add(new Rti_Orc_CeaseWar(l,this));
        }
        public override string getName()
        {
            return "Banner of " + orcs.getName();
        }
        public override string getShortDesc()
        {
            return "Allows whoever is holding this to command " + orcs.getName();
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.i_orcishBanner;
        }

        /// <summary>
        /// Returns the banner's own list, so the inherited challenges list is never offered for
        /// this item.
        /// </summary>
        public override List<Ritual> getRituals(UA ua)
        {
            return rituals;
        }

        public override int getLevel()
        {
            return Item.LEVEL_COMMON;
        }
        public override int getMorality()
        {
            return MORALITY_EVIL;
        }
    }
    public class I_SkeletonKey:Item
    {
        public I_SkeletonKey(Map map) : base(map)
        {

        }
        public override string getName()
        {
            return "Skeleton Key";
        }
        public override string getShortDesc()
        {
            return "This key allows access to a surprising number of doors, either by skillful design or a minor degree of magic. Reduces <b>security</b> in the agent's location by 1";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.i_skeletonKey;
        }


        public override int getLevel()
        {
            return LEVEL_RARE;
        }

        public override int getMorality()
        {
            return MORALITY_EVIL;
        }

        public override int getSecurityChange(Unit u, SettlementHuman h)
        {
            return -1;
        }
    }
    public class I_LaughingTome : Item
    {
        /// <summary>
        /// True while the tome is bound; it switches name, icon, description and ritual list, and
        /// replaces sanity loss with the held-time count.
        /// </summary>
        public bool bound = false;
        public List<Ritual> boundChallenges = new List<Ritual>();
        /// <summary>
        /// Ticks spent bound; counted only in the bound branch of turnTick and reset to 0 when the
        /// tome escapes.
        /// </summary>
        public int heldTime = 0;
        public I_LaughingTome(Map map) : base(map)
        {
            // Both rituals are created at map.locations[0], so the map must already have at least
            // one location when a tome is built.
            challenges.Add(new Rti_DropTome(map.locations[0]));
            boundChallenges.Add(new Rti_UnbindTome(map.locations[0]));
        }
        public override string getName()
        {
            if (bound)
            {
                return "Laughing Tome (Bound)";
            }
            return "Laughing Tome";
        }

        /// <summary>
        /// Bound tomes offer only the unbind ritual, unbound ones only the drop ritual.
        /// </summary>
        public override List<Ritual> getRituals(UA ua)
        {
            if (bound)
            {
                return boundChallenges;
            }
            return challenges;
        }

        public override string getShortDesc()
        {
            if (bound)
            {
                return "The Laughing King's Tome. It has been bound by a hero and its powers disabled. You must retrieve it by killing or robbing the hero and unbind it to reactivate its powers.";
            }
            return "The Laughing King's Tome. If a human (hero or ruler) not under your command holds it in their possession they will lose a point of <b>sanity</b> every turn. (Can be retrieved at the Elder Tomb if lost)";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            if (bound)
            {
                return map.world.iconStore.i_laughingTomeBound;
            }
            return map.world.iconStore.i_laughingTome;
        }

        public override int getLevel()
        {
            return Item.LEVEL_NODROP;
        }
        public override int getMorality()
        {
            return Item.MORALITY_NEUTRAL;
        }
        public override void turnTick(Person owner)
        {
            base.turnTick(owner);
            // A holder whose unit is commandable is left alone: no sanity loss, no madness and no
            // bound timer.
            if (owner.unit != null
                && owner.unit.isCommandable())
            {
                //held by one of our own units, nothing happens
            }
            else
            {
                // A holder already at the top level of T_Insane makes the tome escape at once.
                // purgeExisting with forced set also clears this holder's own slot, then a madness
                // property with charge 100 takes its place at the holder's location; the return
                // stops the later checks from acting on the removed item.
                foreach (Trait t in owner.traits)
                {
                    if (t is T_Insane
                        && t.level == t.getMaxLevel())
                    {
                        purgeExisting(owner.map,true);
                        Location l = owner.getLocation();
                        Property p = new Pr_LaughingTome(l);
                        p.charge = 100;
                        Property.addProperty(map, l, p);
                        map.addUnifiedMessage(owner, null, "Laughing Tome", owner.getName() + " has been driven insane by the Laughing Tome. Its host afflicted by its madness, it now passes from hand to hand, driving the populace of this place into insanity.\n\nIt now exists as a modifier in " + l.getName(true) + ", and will remain until a hero binds it safely, at which point you can either steal it back, or wait until the hero uses it against you, at which point it will be readily available for retrieval.",UnifiedMessage.messageType.LAUGHING_TOME_INSANITY);
                        return;
                    }
                }
                // A holder with no unit who rules nothing, rulerOf being -1, cannot keep it
                // either, and it escapes the same way, bound or not.
                if (owner.unit == null
                    && owner.rulerOf == -1)
                {
                    //purge it and turn it into its location
                    purgeExisting(owner.map, true);
                    Location l = owner.getLocation();
                    Property p = new Pr_LaughingTome(l);
                    p.charge = 100;
                    Property.addProperty(map, l, p);
                    map.addUnifiedMessage(owner, null, "Laughing Tome", owner.getName() + " has lost control, wehich has escaped to " + l.getName(true),UnifiedMessage.messageType.LAUGHING_TOME_INSANITY);
                    return;
                }
                if (bound == false)
                {
                    // Once sealsBroken reaches power_everyoneShallPlayLevel, the unbound tome also
                    // adds madness to its holder's location on each tick, on top of draining
                    // sanity.
                    if (map.overmind.sealsBroken < map.param.power_everyoneShallPlayLevel)
                    {
                        //just do nothing
                    }
                    else
                    {
                        Property.addToProperty("Laughing King's Tome", Property.standardProperties.MADNESS, map.param.power_everyoneShallPlayFromItem, owner.getLocation());
                    }
                    // Sanity falls by exactly 1 per tick and only while above 0; from 3 it takes
                    // three ticks to reach 0, and on that tick the tome escapes as in the insanity
                    // case above.
                    if (owner.sanity > 0)
                    {
                        owner.sanity--;
                        if (owner.sanity <= 0)
                        {
                            purgeExisting(owner.map,true);
                            Location l = owner.getLocation();
                            Property p = new Pr_LaughingTome(l);
                            p.charge = 100;
                            Property.addProperty(map, l, p);
                            map.addUnifiedMessage(owner, null, "Laughing Tome", owner.getName() + " has been driven insane by the Laughing Tome. Its host afflicted by its madness, it now passes from hand to hand, driving the populace of this place into insanity.\n\nIt now exists as a modifier in " + l.getName(true) + ", and will remain until a hero binds it safely, at which point you can either steal it back, or wait until the hero uses it against you, at which point it will be readily available for retrieval.",UnifiedMessage.messageType.LAUGHING_TOME_INSANITY);
                        }
                    }
                }
                else
                {
                    // Bound tomes count ticks instead. The test is greater than 27, so starting
                    // from 0 the 28th bound tick triggers the escape, with heldTime reset first.
                    heldTime++;
                    if (heldTime > 27)
                    {
                        heldTime = 0;
                        // Clears every tome slot this holder has, but does not call purgeExisting,
                        // so copies elsewhere stay put; it leaves an inert property rather than a
                        // madness one.
                        for (int i = 0; i < owner.items.Length; i++)
                        {
                            if (owner.items[i] is I_LaughingTome)
                            {
                                owner.items[i] = null;
                            }
                        }
                        Property p = new Pr_LaughingTomeInert(owner.getLocation());
                        p.charge = 100;
                        Property.addProperty(map, owner.getLocation(), p);
                        map.addUnifiedMessage(owner, null, "Laughing Tome", "The Laughing Tome was held too long, and has escaped from the grasp of " + owner.getName() + ", and is now asleep at " + owner.getLocation().getName(true) + ", waiting to be used again by the agents of Iastur.", UnifiedMessage.messageType.LAUGHING_TOME_INSANITY);
                    }
                }
            }

        }
        /// <summary>
        /// Purges all existing (mad or not) laughing tomes to prevent duplication. If the tome is bound and held by a hero outside your command, returns that person
        /// instead. Forced deletes every held copy
        /// </summary>
        public static Person purgeExisting(Map map, bool forced = false)
        {
            // First pass over people: a tome held by a dead person or a commandable unit, or any
            // held tome when forced, is cleared in place.
            foreach (Person p in map.persons)
            {
                if (p != null)
                {
                    for (int i = 0; i < p.items.Length; i++)
                    {
                        if (p.items[i] is I_LaughingTome i2)
                        {
                            if (forced
                                || (p.isDead
                                || (p.unit != null && p.unit.isCommandable()))
                                )
                            {
                                p.items[i] = null;
                            }
                            else
                            {
                                // A bound tome held by a living person outside command stops the
                                // whole purge early and returns that holder, leaving later people
                                // and every location untouched; an unbound one there is simply
                                // skipped.
                                if(i2.bound && !forced)
                                {
                                    return p;
                                }
                            }                        
                        }
                    }
                }
            }
            // Second pass over locations: tomes in item caches are nulled in place, while the
            // madness and inert properties are noted and removed after the inner loop, since
            // removing from l.properties while enumerating it would break the enumeration.
            foreach (Location l in map.locations)
            {
                // These keep only the last match of each kind, so at most one madness and one
                // inert property are removed per location per call.
                Pr_LaughingTome maddy = null;
                Pr_LaughingTomeInert inert = null;
                foreach (Property pr in l.properties)
                {
                    if (pr is Pr_LaughingTome p)
                    {
                        maddy = p;
                    }
                    if (pr is Pr_LaughingTomeInert inertTome)
                    {
                        inert = inertTome;
                    }
                    if (pr is Pr_ItemCache pc)
                    {
                        for (int i = 0; i < pc.items.Length; i++)
                        {
                            if (pc.items[i] is I_LaughingTome)
                            {
                                pc.items[i] = null;
                            }
                        }
                    }
                }
                if (maddy != null)
                {
                    l.properties.Remove(maddy);
                }
                if (inert != null)
                {
                    l.properties.Remove(inert);
                }
            }
            // Null means no bound tome was met in a living holder outside command, and every other
            // copy met along the way has been cleared.
            return null;
        }
    }
}
