/*
 * Evaluates the conditions and applies the effects of data-driven events against the live game
 * state held in an EventContext. evaluateNode walks a parsed syntax tree and turns literals, named
 * fields and environment variables into typed values. It promotes mismatched operands and then
 * applies arithmetic, comparison and logic operators. evaluate returns that result as a bool for
 * conditions, and evaluateAny formats it as text. Effects go the other way: a command name picks a
 * setter from the properties table, which converts the argument string to the setter's type and
 * changes the map, persons, units or location in the context. Both lookup tables are static and
 * shared by every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Code
{
    /// <summary>
    /// Has no instance state; the three public static methods are the entry points, and everything
    /// they do goes through the fields and properties tables below.
    /// </summary>
    public class EventRuntime
    {
        /// <summary>
        /// Runtime type tags carried by every Atom. Among evaluated values, STRING only comes from
        /// environment variables, and promoteTypes coerces it to the other operand's tag before a
        /// binary operator runs.
        /// </summary>
        private enum Type
        {
            DOUBLE,
            INT,
            BOOL,
            STRING
        }

        /// <summary>
        /// Common base for values, fields and properties. Each constructor sets the tag once
        /// through deduceType, so evaluateNode can switch on the tag and then cast straight to the
        /// matching TypedValue&lt;T&gt;.
        /// </summary>
        private abstract class Atom
        {
            /// <summary>
            /// Set only by deduceType; for a TypedValue the casts in evaluateNode depend on this
            /// tag matching the real generic argument.
            /// </summary>
            public Type type;
            /// <summary>
            /// Maps the generic argument to a tag by exact type comparison, so only double, int,
            /// bool and string are accepted. Any other type, even float or long, throws when the
            /// instance is constructed. TypedField&lt;Boolean&gt; works because Boolean and bool
            /// are the same type.
            /// </summary>
            protected void deduceType<T>()
            {
                System.Type t = typeof(T);
                if (t == typeof(double))
                    type = Type.DOUBLE;
                else if (t == typeof(int))
                    type = Type.INT;
                else if (t == typeof(bool))
                    type = Type.BOOL;
                else if (t == typeof(string))
                    type = Type.STRING;
                else
                    throw new Exception("invalid event runtime type.");
            }
        }

        /// <summary>
        /// Result of evaluating one node. ToString is redeclared abstract here, so evaluateAny,
        /// which only holds a Value, still reaches the formatting in TypedValue.
        /// </summary>
        private abstract class Value : Atom
        {
            public abstract String ToString();
        }

        /// <summary>
        /// Pairs one datum with its tag. A tag of INT is only ever set on TypedValue&lt;int&gt;,
        /// and likewise for the other tags, which is what makes the unchecked casts in evaluateNode
        /// and promoteTypes hold.
        /// </summary>
        private class TypedValue<T> : Value
        {
            public T data;
            public TypedValue(T d)
            {
                // The tag is fixed before the data is stored, so every constructed value is
                // already usable by the type switches.
                deduceType<T>();
                data = d;
            }
            /// <summary>
            /// Uses the datum's own ToString, so a bool prints as True or False and a double
            /// follows the current culture's number format.
            /// </summary>
            public override String ToString()
            {
                return data.ToString();
            }
        }

        /// <summary>
        /// A name that expressions can read. getValue builds a fresh value from the context on each
        /// call, so a field reflects the state at the moment of evaluation.
        /// </summary>
        private abstract class Field : Atom
        {
            public abstract Value getValue(EventContext ctx);
        }

        private class TypedField<T> : Field
        {
            /// <summary>
            /// The getter receives the whole context and picks out the part it needs: the map,
            /// person, second person, unit, location or combat.
            /// </summary>
            public delegate T Getter(EventContext c);
            public Getter getter;
            public TypedField(Getter g)
            {
                deduceType<T>();
                this.getter = g;
            }
            /// <summary>
            /// Wraps the getter's result in a new TypedValue on every call; nothing is cached
            /// between evaluations or between two uses of the same name in one expression.
            /// </summary>
            public override Value getValue(EventContext ctx)
            {
                return new TypedValue<T>(getter(ctx));
            }
        }

        /// <summary>
        /// An effect target. setValue receives the raw argument string from the event data and
        /// turns it into the setter's type itself.
        /// </summary>
        private abstract class Property : Atom
        {
            public abstract void setValue(EventContext ctx, String s);
        }

        private class TypedProperty<T> : Property
        {
            /// <summary>
            /// The setter gets the context and the already converted argument, and performs the
            /// change directly on game objects.
            /// </summary>
            public delegate void Setter(EventContext c, T v);
            public Setter setter;
            public TypedProperty(Setter s)
            {
                deduceType<T>();
                this.setter = s;
            }
            public override void setValue(EventContext ctx, String s)
            {
                // Convert.ChangeType parses the text for int properties, so "5" gives 5, while
                // "5.5" or "abc" throws a FormatException before the setter runs. For string
                // properties the argument passes through as it is.
                T val = (T)Convert.ChangeType(s, typeof(T));
                setter(ctx, val);
            }
        }

        /// <summary>
        /// Readable fields, keyed by the exact name used in expressions. Many getters return 0,
        /// false or -1 when the person, second person, unit, location or settlement they need is
        /// null; entries without such a check expect that part of the context to be present. Ratios
        /// are scaled by 100 and truncated, so a shadow of 0.456 gives 45. is_birthday compares
        /// turn % 52 with the birthday, so turn 105 matches birthday 1. modifier_level_* returns
        /// the charge of the first property of that class, or 0. Relation ids are person index +
        /// 10000, and likes between 10000 and 19999 count as friends.
        /// </summary>
        private static Dictionary<String, Field> fields = new Dictionary<string, Field>
        {
            { "turn", new TypedField<int>(c => c.map.turn) },
            { "seed", new TypedField<int>(c => (int) c.map.seed) },
            { "enshadowment", new TypedField<int>(c => (int) (100 * c.map.data_avrgEnshadowment)) },
            { "temperature", new TypedField<double>(c => c.map.data_globalTempSum) },
            { "panic", new TypedField<double>(c => c.map.worldPanic) },
            { "has_enthralled", new TypedField<Boolean>(c => c.map.overmind.enthralled != null) },
            { "power", new TypedField<int>(c => (int) c.map.overmind.power) },
            { "god_is_snake", new TypedField<Boolean>(c => c.map.overmind.god is God_Snake) },
            { "god_is_iastur", new TypedField<Boolean>(c => c.map.overmind.god is God_LaughingKing) },
            { "god_is_vinerva", new TypedField<Boolean>(c => c.map.overmind.god is God_Vinerva) },
            { "god_is_ophanim", new TypedField<Boolean>(c => c.map.overmind.god is God_Ophanim) },
            { "god_is_mammon", new TypedField<Boolean>(c => c.map.overmind.god is God_Mammon) },
            { "victory_percent", new TypedField<int>(c => (int) (c.map.data_victoryProgess * 100)) },

            { "is_sane", new TypedField<bool>(c => { if (c.person == null) return false; return !c.person.isInsane(); }) },
            { "shadow", new TypedField<int>(c => { if (c.person == null) return 0; return (int)(c.person.shadow * 100); })},
            { "gold", new TypedField<int>(c => { if (c.person == null) return 0; return c.person.gold; }) },
            { "is_from_normal_soc", new TypedField<bool>(c => c.person.society != c.map.soc_dark) },
            { "is_cast_member", new TypedField<bool>(c => { if (c.person == null) return false; return c.person.isCastMember(); }) },
            { "is_agent", new TypedField<bool>(c => { if (c.person == null) return false; if (c.person.unit == null) return false; return c.person.unit.isCommandable(); }) },
            { "is_chosen_one", new TypedField<bool>(c => c.person == c.map.awarenessManager.chosenOne.person) },
            { "is_mourning", new TypedField<bool>(c => { foreach (Trait t in c.person.traits) { if (t is T_Mourning) return true; } return false; }) },
            { "number_of_friends", new TypedField<int>(c => { int sum = 0; foreach (int i in c.person.likes) { if (i >= 10000 && i < 20000) sum += 1; } foreach (int i in c.person.extremeLikes) { if (i >= 10000 && i < 20000) sum += 1; } return sum; })},

            { "is_male", new TypedField<bool>(c => { if (c.person == null) return false; return c.person.isMale; }) },
            { "is_female", new TypedField<bool>(c => { if (c.person == null) return false; return !c.person.isMale; }) },
            { "is_ruler", new TypedField<bool>(c => { if (c.person == null) return false; return c.person.rulerOf != -1; }) },
            { "person_preference_ambition", new TypedField<int>(c => { if (c.person == null) return 0; return c.person.getTagRanking(Tags.AMBITION); })},
            { "person_preference_cooperation", new TypedField<int>(c => { if (c.person == null) return 0; return c.person.getTagRanking(Tags.COOPERATION); })},
            { "person_preference_combat", new TypedField<int>(c => { if (c.person == null) return 0; return c.person.getTagRanking(Tags.COMBAT); })},
            { "person_preference_cruel", new TypedField<int>(c => { if (c.person == null) return 0; return c.person.getTagRanking(Tags.CRUEL); })},
            { "person_preference_danger", new TypedField<int>(c => { if (c.person == null) return 0; return c.person.getTagRanking(Tags.DANGER); })},
            { "person_preference_deep_ones", new TypedField<int>(c => { if (c.person == null) return 0; return c.person.getTagRanking(Tags.DEEPONES); })},
            { "person_preference_discord", new TypedField<int>(c => { if (c.person == null) return 0; return c.person.getTagRanking(Tags.DISCORD); })},
            { "person_preference_gold", new TypedField<int>(c => { if (c.person == null) return 0; return c.person.getTagRanking(Tags.GOLD); })},
            { "person_preference_madness", new TypedField<int>(c => { if (c.person == null) return 0; return c.person.getTagRanking(Tags.MADNESS); })},
            { "person_preference_orc", new TypedField<int>(c => { if (c.person == null) return 0; return c.person.getTagRanking(Tags.ORC); })},
            { "person_preference_shadow", new TypedField<int>(c => { if (c.person == null) return 0; return c.person.getTagRanking(Tags.SHADOW); })},
            { "person_preference_undead", new TypedField<int>(c => { if (c.person == null) return 0; return c.person.getTagRanking(Tags.UNDEAD); })},

            { "is_hero", new TypedField<bool>(c => { if (c.person == null) return false; if (c.person.unit == null) return false; return c.person.unit is UAG; }) },
            { "is_deepOne", new TypedField<bool>(c => { if (c.person == null) return false; if (c.person.unit == null) return false; return c.person.unit is UAEN_DeepOne; }) },
            { "has_call_of_the_abyss", new TypedField<bool>(c => { if (c.person == null) return false; foreach (Trait t in c.person.traits) { if  (t is T_CallOfTheAbyss) return true; } return false; }) },
            { "is_birthday", new TypedField<bool>(c => { if (c.person == null) return false; return (c.map.turn % 52) == c.person.birthday; }) },
            { "stat_might", new TypedField<int>(c => { if (c.person == null) return 0; return c.person.getStatMight(); }) },
            { "stat_intrigue", new TypedField<int>(c => { if (c.person == null) return 0; return c.person.getStatIntrigue(); }) },
            { "stat_command", new TypedField<int>(c => { if (c.person == null) return 0; return c.person.getStatCommand(); }) },
            { "stat_lore", new TypedField<int>(c => { if (c.person == null) return 0; return c.person.getStatLore(); }) },
            { "is_infamous", new TypedField<bool>(c => { foreach (Trait t in c.person.traits) { if (t is T_Infamous) return true; } return false; }) },
            { "person_index", new TypedField<int>(c => { if (c.person != null) return c.person.index; return -1; })},
            { "person_house_index", new TypedField<int>(c => { if (c.person != null) return c.person.house.index; return -1; })},
            { "sanity", new TypedField<int>(c => { if (c.person != null) return (int)c.person.sanity; return 0; })},
            { "max_sanity", new TypedField<int>(c => { if (c.person != null) return (int)c.person.maxSanity; return 0; })},

            { "other_is_sane", new TypedField<bool>(c => { if (c._person2 == null) return false; return !c._person2.isInsane(); }) },
            { "other_shadow", new TypedField<int>(c => { if (c._person2 == null) return 0; return (int)(c._person2.shadow * 100); })},
            { "other_gold", new TypedField<int>(c => { if (c._person2 == null) return 0; return c._person2.gold; }) },
            { "other_is_from_normal_soc", new TypedField<bool>(c => { if (c._person2 == null) return false; return c._person2.society != c.map.soc_dark; }) },
            { "other_is_cast_member", new TypedField<bool>(c => { if (c._person2 == null) return false; return c._person2.isCastMember(); }) },
            { "other_number_of_friends", new TypedField<int>(c => { int sum = 0; foreach (int i in c._person2.likes) { if (i >= 10000 && i < 20000) sum += 1; } foreach (int i in c._person2.extremeLikes) { if (i >= 10000 && i < 20000) sum += 1; } return sum; })},

            { "other_is_agent", new TypedField<bool>(c => { if (c._person2 == null) return false; if (c._person2.unit == null) return false; return c._person2.unit.isCommandable(); }) },
            { "other_male", new TypedField<bool>(c => { if (c._person2 == null) return false; return c._person2.isMale; }) },
            { "other_female", new TypedField<bool>(c => { if (c._person2 == null) return false; return !c._person2.isMale; }) },
            { "other_ruler", new TypedField<bool>(c => { if (c._person2 == null) return false; return c._person2.rulerOf != -1; }) },

            { "other_menace", new TypedField<int>(c => { if (c._person2 == null || c._person2.unit == null) return 0; return (int)c._person2.unit.menace; }) },
            { "other_profile", new TypedField<int>(c => { if (c._person2 == null || c._person2.unit == null) return 0; return (int)c._person2.unit.profile;  }) },
            { "other_is_deepOne", new TypedField<bool>(c => { if (c._person2 == null) return false; if (c._person2.unit == null) return false; return c._person2.unit is UAEN_DeepOne; }) },
            { "person2_index", new TypedField<int>(c => { if (c._person2 != null) return c._person2.index; return -1; })},
            { "person2_house_index", new TypedField<int>(c => { if (c._person2 != null) return c._person2.house.index; return -1; })},

            { "challenge_is_lore", new TypedField<bool>(c => { if (c.unit != null) if (c.unit.task is Task_PerformChallenge) return ((Task_PerformChallenge)(c.unit.task)).challenge.getChallengeType() == Challenge.challengeStat.LORE; return false; }) },
            { "challenge_is_command", new TypedField<bool>(c => { if (c.unit != null) if (c.unit.task is Task_PerformChallenge) return ((Task_PerformChallenge)(c.unit.task)).challenge.getChallengeType() == Challenge.challengeStat.COMMAND; return false; }) },
            { "challenge_is_intrigue", new TypedField<bool>(c => { if (c.unit != null) if (c.unit.task is Task_PerformChallenge) return ((Task_PerformChallenge)(c.unit.task)).challenge.getChallengeType() == Challenge.challengeStat.INTRIGUE; return false; }) },
            { "challenge_is_might", new TypedField<bool>(c => { if (c.unit != null) if (c.unit.task is Task_PerformChallenge) return ((Task_PerformChallenge)(c.unit.task)).challenge.getChallengeType() == Challenge.challengeStat.MIGHT; return false; }) },

            { "kills", new TypedField<int>(c => { if (c.unit == null || c.unit.person == null) return 0; return c.unit.person.statistic_kills; }) },
            { "has_daughter_minion", new TypedField<bool>(c => { if (c.unit is UA) { foreach(Minion m in ((UA)(c.unit)).minions) { if (m is M_EventCustom && ((M_EventCustom)m).name.Contains("Daughter:")) return true;} } return false; }) },
            { "menace", new TypedField<int>(c => { if (c.unit == null) return 0; return (int)c.unit.menace; }) },
            { "profile", new TypedField<int>(c => { if (c.unit == null) return 0; return (int)c.unit.profile; }) },
            { "minion_one_special_value", new TypedField<int>(c => { if (c.unit == null) return 0; if (c.unit is UA) { if (((UA)(c.unit)).minions[0] is M_EventCustom) return ((M_EventCustom)(((UA)(c.unit)).minions[0])).specialValue; return 0; } return 0; }) },
            { "minion_two_special_value", new TypedField<int>(c => { if (c.unit == null) return 0; if (c.unit is UA) { if (((UA)(c.unit)).minions[1] is M_EventCustom) return ((M_EventCustom)(((UA)(c.unit)).minions[1])).specialValue; return 0; } return 0; }) },
            { "minion_three_special_value", new TypedField<int>(c => { if (c.unit == null) return 0; if (c.unit is UA) { if (((UA)(c.unit)).minions[2] is M_EventCustom) return ((M_EventCustom)(((UA)(c.unit)).minions[2])).specialValue; return 0; } return 0; }) },

            { "is_agent_baroness", new TypedField<bool>(c => { if (c.unit == null) return false; return c.unit is UAE_Baroness; }) },
            { "is_agent_courtier", new TypedField<bool>(c => { if (c.unit == null) return false; return c.unit is UAE_Courtier; }) },
            { "is_agent_cursed", new TypedField<bool>(c => { if (c.unit == null) return false; return c.unit is UAE_Cursed; }) },
            { "is_agent_doctor", new TypedField<bool>(c => { if (c.unit == null) return false; return c.unit is UAE_Doctor; }) },
            { "is_agent_harvester", new TypedField<bool>(c => { if (c.unit == null) return false; return c.unit is UAE_Harvester; }) },
            { "is_agent_hierophant", new TypedField<bool>(c => { if (c.unit == null) return false; return c.unit is UAE_Hierophant; }) },
            { "is_agent_monarch", new TypedField<bool>(c => { if (c.unit == null) return false; return c.unit is UAE_Monarch; }) },
            { "is_agent_shadow", new TypedField<bool>(c => { if (c.unit == null) return false; return c.unit is UAE_Shadow; }) },
            { "is_agent_supplicant", new TypedField<bool>(c => { if (c.unit == null) return false; return c.unit is UAE_Supplicant; }) },
            { "is_agent_survivor", new TypedField<bool>(c => { if (c.unit == null) return false; return c.unit is UAE_Survivor; }) },
            { "is_agent_trickster", new TypedField<bool>(c => { if (c.unit == null) return false; return c.unit is UAE_Trickster; }) },
            { "is_agent_warlord", new TypedField<bool>(c => { if (c.unit == null) return false; return c.unit is UAE_Warlord; }) },
            { "is_agent_warlock", new TypedField<bool>(c => { if (c.unit == null) return false; return c.unit is UAE_Warlock; }) },
            { "is_agent_human", new TypedField<bool>(c => {
                // Excludes exactly five agent classes and returns true for any other non-null
                // unit, including units that are not agents at all.
                if (c.unit == null) return false;
                if (c.unit is UAE_Warlord) return false;
                if (c.unit is UAE_Baroness) return false;
                if (c.unit is UAE_Harvester) return false;
                if (c.unit is UAE_Shadow) return false;
                if (c.unit is UAE_Survivor) return false;
                return true;
            }) },

            { "HP", new TypedField<int>(c => { if (c.unit == null) return 0; return c.unit.hp; }) },
            { "maxHP", new TypedField<int>(c => { if (c.unit == null) return 0; return c.unit.maxHp; }) },

            { "is_coastal", new TypedField<bool>(c => { return c.location.isCoastal; }) },
            { "infiltration", new TypedField<int>(c => { if (c.location == null || c.location.settlement == null) return 0; return (int) (100*c.location.settlement.infiltration); })},
            { "is_ruins", new TypedField<bool>(c => { if (c.location == null || c.location.settlement == null) return false; return c.location.settlement is Set_AncientRuins || c.location.settlement is Set_CityRuins; }) },
            { "is_human", new TypedField<bool>(c => { if (c.location == null || c.location.settlement == null) return false; return c.location.settlement is SettlementHuman; }) },
            { "is_town", new TypedField<bool>(c => { if (c.location == null || c.location.settlement == null) return false; return c.location.settlement is Set_City && ((Set_City)(c.location.settlement)).getLevel() == Set_City.LEVEL_TOWN; }) },
            { "is_village", new TypedField<bool>(c => { if (c.location == null || c.location.settlement == null) return false; return c.location.settlement is Set_City && ((Set_City)(c.location.settlement)).getLevel() == Set_City.LEVEL_VILLAGE; }) },
            { "is_hamlet", new TypedField<bool>(c => { if (c.location == null || c.location.settlement == null) return false; return c.location.settlement is Set_City && ((Set_City)(c.location.settlement)).getLevel() == Set_City.LEVEL_HAMLET; }) },
            { "is_city", new TypedField<bool>(c => { if (c.location == null || c.location.settlement == null) return false; return c.location.settlement is Set_City && ((Set_City)(c.location.settlement)).getLevel() == Set_City.LEVEL_CITY; }) },
            { "is_metropole", new TypedField<bool>(c => { if (c.location == null || c.location.settlement == null) return false; return c.location.settlement is Set_City && ((Set_City)(c.location.settlement)).getLevel() == Set_City.LEVEL_METROPOLE; }) },
            { "is_wonder_font", new TypedField<bool>(c => { if (c.location == null || c.location.settlement == null) return false; if (c.location.settlement.subs.Count == 0) return false; return c.location.settlement.subs[0] is Sub_Wonder_PrimalFont; }) },
            { "is_wonder_deathIsland", new TypedField<bool>(c => { if (c.location == null || c.location.settlement == null) return false; if (c.location.settlement.subs.Count == 0) return false; return c.location.settlement.subs[0] is Sub_Wonder_DeathIsland; }) },
            { "is_wonder_entrance", new TypedField<bool>(c => { if (c.location == null || c.location.settlement == null) return false; if (c.location.settlement.subs.Count == 0) return false; return c.location.settlement.subs[0] is Sub_Wonder_Doorway; }) },
            { "is_orc_settlement", new TypedField<bool>(c => { if (c.location == null || c.location.settlement == null) return false; return c.location.settlement is Set_OrcCamp; }) },
            { "is_orc_fortress", new TypedField<bool>(c => { if (c.location == null || c.location.settlement == null) return false; return c.location.settlement is Set_OrcCamp && ((Set_OrcCamp)(c.location.settlement)).specialism == 1; }) },
            { "is_orc_spelltwisters", new TypedField<bool>(c => { if (c.location == null || c.location.settlement == null) return false; return c.location.settlement is Set_OrcCamp && ((Set_OrcCamp)(c.location.settlement)).specialism == 2; }) },
            { "is_orc_menagerie", new TypedField<bool>(c => { if (c.location == null || c.location.settlement == null) return false; return c.location.settlement is Set_OrcCamp && ((Set_OrcCamp)(c.location.settlement)).specialism == 3; }) },
            { "is_orc_empty_shipyard", new TypedField<bool>(c => { if (c.location == null || c.location.settlement == null) return false; return c.location.settlement is Set_OrcCamp && ((Set_OrcCamp)(c.location.settlement)).specialism == 4; }) },
            { "is_orc_shipyard", new TypedField<bool>(c => { if (c.location == null || c.location.settlement == null) return false; return c.location.settlement is Set_OrcCamp && ((Set_OrcCamp)(c.location.settlement)).specialism == 5; }) },
            { "is_witch_coven", new TypedField<bool>(c => { if (c.location == null || c.location.settlement == null) return false; if (c.location.settlement.subs.Count == 0) return false; return c.location.settlement.subs[0] is Sub_WitchCoven; }) },
            { "is_empty", new TypedField<bool>(c => c.location.settlement == null) },
            { "is_desertlike", new TypedField<bool>(c => c.location.hex.terrain == Hex.terrainType.DESERT || c.location.hex.terrain == Hex.terrainType.DRY || c.location.hex.terrain == Hex.terrainType.ARID) },
            { "is_desert", new TypedField<bool>(c => c.location.hex.terrain == Hex.terrainType.DESERT) },
            { "is_dry", new TypedField<bool>(c => c.location.hex.terrain == Hex.terrainType.DRY) },
            { "is_snow", new TypedField<bool>(c => c.location.hex.terrain == Hex.terrainType.SNOW) },
            { "is_arctic", new TypedField<bool>(c => c.location.hex.terrain == Hex.terrainType.ARCTIC) },
            { "is_arid", new TypedField<bool>(c => c.location.hex.terrain == Hex.terrainType.ARID) },
            { "is_drycold", new TypedField<bool>(c => c.location.hex.terrain == Hex.terrainType.DRYCOLD) },
            { "is_grass", new TypedField<bool>(c => c.location.hex.terrain == Hex.terrainType.GRASS) },
            { "is_highland", new TypedField<bool>(c => c.location.hex.terrain == Hex.terrainType.HIGHLAND) },
            { "is_jungle", new TypedField<bool>(c => c.location.hex.terrain == Hex.terrainType.JUNGLE) },
            { "is_swamp", new TypedField<bool>(c => c.location.hex.terrain == Hex.terrainType.SWAMP) },
            { "is_plains", new TypedField<bool>(c => c.location.hex.terrain == Hex.terrainType.PLAINS) },
            { "is_sea", new TypedField<bool>(c => c.location.hex.terrain == Hex.terrainType.SEA) },
            { "is_tundra", new TypedField<bool>(c => c.location.hex.terrain == Hex.terrainType.TUNDRA) },
            { "is_volcano", new TypedField<bool>(c => c.location.hex.terrain == Hex.terrainType.VOLCANO) },
            { "is_under_fog", new TypedField<bool>(c => c.location.hex.cloud is Cloud_Fog) },
            { "location_shadow", new TypedField<int>(c => { if (c.location.person() == null) return (Int32)(100*(1-c.location.hex.purity)); else return (int)(c.location.person().shadow * 100); } )},
            { "location_index", new TypedField<int>(c => c.location.index) },
            { "is_ducal", new TypedField<bool>(c => { if (c.location == null) return false; return c.location.settlement is Set_City && c.location.soc is Society && c.location != ((Society)(c.location.soc)).getCapital(); }) },
            { "is_capital", new TypedField<bool>(c => { if (c.location == null) return false; return c.location.soc is Society && c.location == ((Society)(c.location.soc)).getCapital(); }) },
            { "has_ancient_ruins", new TypedField<bool>(c => { if (c.location == null || c.location.settlement == null) return false; foreach (Subsettlement sub in c.location.settlement.subs) { if (sub is Sub_AncientRuins) return true; } return false; }) },
            { "human_soul_present", new TypedField<bool>(c => { if (c.location == null) return false; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_FallenHuman) return true; } return false; }) },
            { "settlement_defences", new TypedField<double>(c => { if (c.location == null || c.location.settlement == null) return 0; return c.location.settlement.getDefence(); }) },
            { "settlement_max_defences", new TypedField<double>(c => { if (c.location == null || c.location.settlement == null) return 0; return c.location.settlement.getMaxDefence(); }) },
            { "settlement_being_razed", new TypedField<bool>(c => { if (c.location == null || c.location.settlement == null) return false; foreach (Unit u in c.location.units) { if (u.task is Task_RazeLocation) return true; } return false; }) },
            { "modifier_level_arcane_fortress", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_ArcaneFortress) return (int) pr.charge; } return 0; }) },
            { "modifier_level_arcane_secret", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_ArcaneSecret) return (int) pr.charge; } return 0; }) },
            { "modifier_level_armoured_populace", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_ArmouredPopulace) return (int) pr.charge; } return 0; }) },
            { "modifier_level_banditry", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_Bandity) return (int) pr.charge; } return 0; }) },
            { "modifier_level_bribed_guards", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_BribedGuards) return (int) pr.charge; } return 0; }) },
            { "modifier_level_choking_spores", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_ChokingSporse) return (int) pr.charge; } return 0; }) },
            { "modifier_level_death", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_Death) return (int) pr.charge; } return 0; }) },
            { "modifier_level_deep_ones", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_DeepOneCult) return (int) pr.charge; } return 0; }) },
            { "modifier_level_devastation", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_Devastation) return (int) pr.charge; } return 0; }) },
            { "modifier_level_doubt", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_Opha_Doubt) return (int) pr.charge; } return 0; }) },
            { "modifier_level_faith", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_Opha_Faith) return (int) pr.charge; } return 0; }) },
            { "modifier_level_fleeting_servant", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_FleetingServant) return (int) pr.charge; } return 0; }) },
            { "modifier_level_hunger", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_Famine) return (int) pr.charge; } return 0; }) },
            { "modifier_level_geomantic_locus", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_GeomanticLocus) return (int) pr.charge; } return 0; }) },
            { "modifier_level_give", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_Give) return (int) pr.charge; } return 0; }) },
            { "modifier_level_hysterial_tome", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_HystericalTome) return (int) pr.charge; } return 0; }) },
            { "modifier_level_laughing_tome", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_HystericalTome) return (int) pr.charge; } return 0; }) },
            { "modifier_level_lingering_resentment", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_LingeringResentment) return (int) pr.charge; } return 0; }) },
            { "modifier_level_madness", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_Madness) return (int) pr.charge; } return 0; }) },
            { "modifier_level_malign_catch", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_MalignCatch) return (int) pr.charge; } return 0; }) },
            { "modifier_level_misleading_clues", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_MisleadingClues) return (int) pr.charge; } return 0; }) },
            { "modifier_level_plague", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_Plague) return (int) pr.charge; } return 0; }) },
            { "modifier_level_plague_immunity", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_PlagueImmunity) return (int) pr.charge; } return 0; }) },
            { "modifier_level_political_agitation", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_PoliticalAgitation) return (int) pr.charge; } return 0; }) },
            { "modifier_level_political_instability", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_PoliticalInstability) return (int) pr.charge; } return 0; }) },
            { "modifier_level_quarantine", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_Quarantine) return (int) pr.charge; } return 0; }) },
            { "modifier_level_take", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_Take) return (int) pr.charge; } return 0; }) },
            { "modifier_level_unrest", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_Unrest) return (int) pr.charge; } return 0; }) },
            { "modifier_level_vinerva_gift", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is PR_Vinerva_GiftAccepted) return (int) pr.charge; } return 0; }) },
            { "modifier_level_ward", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_Ward) return (int) pr.charge; } return 0; }) },
            { "modifier_level_well_of_shadows", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is Pr_WellOfShadows) return (int) pr.charge; } return 0; }) },
            { "modifier_level_ogre", new TypedField<int>(c => { if (c.location == null) return 0; foreach (Assets.Code.Property pr in c.location.properties) { if (pr is PrWM_Ogre) return (int) pr.charge; } return 0; }) },

            { "houses_match", new TypedField<bool>(c => c.person.house == c._person2.house) },
            { "nations_match", new TypedField<bool>(c => c.person.society == c._person2.society) },
            { "is_mourning_other", new TypedField<bool>(c => { foreach (Trait t in c.person.traits) { if (t is T_Mourning && ((T_Mourning)(t)).person == c._person2.index) return true; } return false; }) },
            { "at_same_location", new TypedField<bool>(c => c.person.getLocation() == c._person2.getLocation()) },
            { "is_close_family", new TypedField<bool>(c => { if (c.person.getRelation(c._person2) == null) return false; return c.person.getRelation(c._person2).isCloseFamily(); }) },
            { "preference_other_to_person", new TypedField<int>(c => c._person2.getTagRanking(c.person.index + 10000)) },
            { "preference_person_to_other", new TypedField<int>(c => c.person.getTagRanking(c._person2.index + 10000)) },

        };

        /// <summary>
        /// Effect commands, keyed by upper-case name. The generic argument decides how the argument
        /// text is converted: int commands parse it, string commands receive it raw. Percentages
        /// arrive as whole numbers and are divided by 100, so GAIN_SHADOW 25 adds 0.25 and then
        /// clamps shadow to 0..1. Power is clamped to 0..getMaxPower and sanity floored at 0.
        /// LOCATION_POP_MULT 50 halves the population, truncating the result. The CHANGE_* entries
        /// and INCREASE_UNREST add to a standard property through addToProperty, while
        /// ADD_MODIFIER_DEATH goes through addToPropertySingleShot.
        /// </summary>
        private static Dictionary<String, Property> properties = new Dictionary<string, Property> {
            { "ADD_POWER", new TypedProperty<int>((c, v) => { c.map.overmind.power += v; if (c.map.overmind.power > c.map.overmind.getMaxPower()) c.map.overmind.power = c.map.overmind.getMaxPower(); if (c.map.overmind.power < 0.0f) c.map.overmind.power = 0; }) },
            { "GAIN_POWER", new TypedProperty<int>((c, v) => { c.map.overmind.power += v; if (c.map.overmind.power > c.map.overmind.getMaxPower()) c.map.overmind.power = c.map.overmind.getMaxPower(); if (c.map.overmind.power < 0.0f) c.map.overmind.power = 0; }) },
            { "ADD_TEMPORARY_WORLD_PANIC", new TypedProperty<int>((c, v) => { c.map.overmind.panicTemporaryChange += v / 100.0; }) },
            { "LOSE_SANITY", new TypedProperty<int>((c, v) => { c.person.sanity -= v; if (c.person.sanity < 0) c.person.sanity = 0;}) },
            { "GAIN_SHADOW", new TypedProperty<int>((c, v) => { c.person.shadow += v / 100.0; if (c.person.shadow > 1) c.person.shadow = 1; else if (c.person.shadow < 0) c.person.shadow = 0;}) },
            { "KILL_PERSON", new TypedProperty<String>((c, v) => { c.person.die(v); }) },
            { "GAIN_GOLD", new TypedProperty<int>((c, v) => { c.person.addGold(v); }) },
            { "GRANT_ITEM_FROM_POOL", new TypedProperty<int>((c, v) => {
                // Only the values 1, 2 and 3 select a pool; any other value grants nothing.
                if (v == 1)
                {
                    Item item = Item.getItemFromPool1(c.map);
                    // The item goes to the unit's person, not to c.person, so the context needs a
                    // unit that has a person.
                    c.unit.person.gainItem(item);
                }
                if (v == 2)
                {
                    Item item = Item.getItemFromPool2(c.map);
                    c.unit.person.gainItem(item);
                }
                if (v == 3)
                {
                    Item item = Item.getItemFromPool3(c.map);
                    c.unit.person.gainItem(item);
                }
            }) },
            {"PERSON_LOSE_PREFERENCE_FOR_TAG",new TypedProperty<String>((c,v)=>{
                // Matching ignores case. The enemy tags are searched first, then every index of
                // Tags.names; each loop stops at its first hit, and the two loops run
                // independently of each other.
                foreach(int tag in Tags.getAllEnemyTags())
                {
                    if(Tags.getName(tag).ToLower()==v.ToLower())
                    {
                        c.person.decreasePreference(tag);
                        break;
                    }
                }

                // The index i itself is the tag id here, so a name found at position i of the
                // names table lowers tag i.
                for(int i=0;i<Tags.names.Length;i++)
                {
                    if(Tags.getName(i).ToLower()==v.ToLower())
                    {
                        c.person.decreasePreference(i);
                        break;
                    }
                }

            })},
            { "PERSON_GAINS_PREFERENCE_FOR_TAG", new TypedProperty<String>((c, v) => {
                // Same case-insensitive two-loop lookup as the losing variant, boosting the
                // preference instead.
                foreach (int tag in Tags.getAllEnemyTags())
                {
                    if (Tags.getName(tag).ToLower() == v.ToLower())
                    {
                        c.person.boostPreference(tag);
                        break;
                    }
                }

                for (int i = 0; i < Tags.names.Length; i++)
                {
                    if (Tags.getName(i).ToLower() == v.ToLower())
                    {
                        c.person.boostPreference(i);
                        break;
                    }
                }
            }) },
            { "MOURNING_PROLONGED", new TypedProperty<int>((c, v) => {
                // Extends every mourning trait the person carries by v turns, not only the first
                // one; a negative v shortens them.
                foreach(Trait t in c.person.traits)
                {
                    if(t is T_Mourning)
                    {
                        ((T_Mourning)(t)).turnsLeft += v;
                    }
                }
            }) },
            { "MAKE_CAST_MEMBER", new TypedProperty<String>((c, v) => {
                // Only sets the forcing flag on c.person.
                c.person.narrative_castMember_forced = true;
            }) },
            { "ABDICATE", new TypedProperty<String>((c, v) => {
                // Clears the ruler link on both sides only when the recorded location holds a
                // human settlement whose ruler is this person; in any other case nothing changes.
                if (c.person.rulerOf != -1 && c.map.locations[c.person.rulerOf].settlement is SettlementHuman && ((SettlementHuman)(c.map.locations[c.person.rulerOf].settlement)).ruler == c.person)
                {
                    ((SettlementHuman)(c.map.locations[c.person.rulerOf].settlement)).rulerIndex = -1;
                    c.person.rulerOf = -1;
                }
            }) },
            { "BECOME_HERO", new TypedProperty<String>((c, v) => {
                // Builds the warrior from the person's own location and society, then adds it to
                // both the map's unit list and its location's list. Map-wide loops such as
                // BEGIN_HIDING's and per-location loops such as SUMMON_FIRST_DAUGHTER's each walk
                // one of those lists. The camera then pans to the hero and selects it.
                UAG hero = new UAG_Warrior(c.person.getLocation(), c.person.society, c.person);
                c.map.units.Add(hero);
                hero.location.units.Add(hero);
                GraphicalMap.panTo(hero);
                GraphicalMap.selectedUnit = hero;
            }) },
            { "TEMPORARY_MIGHT", new TypedProperty<String>((c, v) => {
                // The argument has the form "value/length", so "3/5" adds a trait built with 3 and
                // 5. Without a slash, args[1] throws IndexOutOfRangeException, and non-numeric
                // parts throw FormatException.
                String[] args = v.Split('/');
                int val = Int32.Parse(args[0]);
                int length = Int32.Parse(args[1]);
                c.person.traits.Add(new T_StatTempMight(val, length));
            }) },
            { "TEMPORARY_LORE", new TypedProperty<String>((c, v) => {
                // Same "value/length" format as TEMPORARY_MIGHT, adding a lore trait.
                String[] args = v.Split('/');
                int val = Int32.Parse(args[0]);
                int length = Int32.Parse(args[1]);
                c.person.traits.Add(new T_StatTempLore(val, length));
            }) },
            { "TEMPORARY_COMMAND", new TypedProperty<String>((c, v) => {
                // Same "value/length" format, adding a command trait.
                String[] args = v.Split('/');
                int val = Int32.Parse(args[0]);
                int length = Int32.Parse(args[1]);
                c.person.traits.Add(new T_StatTempCommand(val, length));
            })},
            { "TEMPORARY_INTRIGUE", new TypedProperty<String>((c, v) => {
                // Same "value/length" format, adding an intrigue trait.
                String[] args = v.Split('/');
                int val = Int32.Parse(args[0]);
                int length = Int32.Parse(args[1]);
                c.person.traits.Add(new T_StatTempIntrigue(val, length));
            })},
            { "SET_AGE", new TypedProperty<int>((c, v) => { c.person.age = v; }) },
            { "SET_MIGHT", new TypedProperty<int>((c, v) => { c.person.stat_might = v; }) },
            { "SET_LORE", new TypedProperty<int>((c, v) => { c.person.stat_lore = v; }) },
            { "SET_INTRIGUE", new TypedProperty<int>((c, v) => { c.person.stat_intrigue = v; }) },
            { "SET_COMMAND", new TypedProperty<int>((c, v) => { c.person.stat_command = v; }) },
            { "MAKE_FEMALE", new TypedProperty<String>((c, v) => { c.person.isMale = false; }) },
            { "MAKE_MALE", new TypedProperty<String>((c, v) => { c.person.isMale = true;}) },

            { "OTHER_LOSE_SANITY", new TypedProperty<int>((c, v) => { c._person2.sanity -= v; if (c._person2.sanity < 0) c._person2.sanity = 0; }) },
            { "OTHER_GAIN_SHADOW", new TypedProperty<int>((c, v) => { c._person2.shadow += v / 100.0; if (c._person2.shadow > 1) c._person2.shadow = 1; else if (c._person2.shadow < 0) c._person2.shadow = 0; }) },
            { "OTHER_GAIN_MENACE", new TypedProperty<int>((c, v) => { if (c._person2 != null && c._person2.unit != null) c._person2.unit.addMenace(v); }) },
            { "INFILTRATE_POINTS_OF_INTEREST", new TypedProperty<int>((c, v) =>
                {

                    // Walks the points of interest from last to first and marks up to v of those
                    // that can be infiltrated and are not yet infiltrated. With subs A, B and C
                    // all eligible and v = 2, C and B are marked. Without a settlement nothing
                    // happens.
                    if (c.location.settlement != null)
                    {
                        for (int i = c.location.settlement.subs.Count-1; i >= 0; i--)
                        {
                            // v counts down locally, so once it reaches 0 the loop keeps running
                            // but changes nothing more.
                            if(v > 0 && c.location.settlement.subs[i].canBeInfiltrated() && c.location.settlement.subs[i].infiltrated==false)
                            {
                                v--;
                                c.location.settlement.subs[i].infiltrated = true;
                            }
                        }
                    }
                }
            )},
            { "UNINFILTRATE_POINTS_OF_INTEREST", new TypedProperty<int>((c, v) =>
                {

                    // Same backward walk, clearing up to v infiltrated points of interest whether
                    // or not canBeInfiltrated holds.
                    if (c.location.settlement != null)
                    {
                        for (int i = c.location.settlement.subs.Count-1; i >=0; i--)
                        {
                            if(v > 0 && c.location.settlement.subs[i].infiltrated)
                            {
                                v--;
                                c.location.settlement.subs[i].infiltrated = false;
                            }
                        }
                    }
                }
        )},
            { "UNINFILTRATE_POINTS_OF_INTEREST_FROM_TOP_POI", new TypedProperty<int>((c, v) =>
                {

                    // Walks forward from index 0, so the first listed points are cleared first.
                    // With A and C infiltrated and v = 1, only A is cleared.
                    if (c.location.settlement != null)
                    {
                        for (int i = 0; i < c.location.settlement.subs.Count; i++)
                        {
                            if(v > 0 && c.location.settlement.subs[i].infiltrated)
                            {
                                v--;
                                c.location.settlement.subs[i].infiltrated = false;
                            }
                        }
                    }
                }
) },
            { "LOCATION_GAIN_SHADOW", new TypedProperty<int>((c, v) => { if (c.location.settlement != null) { c.location.settlement.shadow += v / 100.0; if (c.location.settlement.shadow > 1) c.location.settlement.shadow = 1; else if (c.location.settlement.shadow < 0) c.location.settlement.shadow = 0; } })},
            { "LOCATION_RULER_GAIN_SHADOW", new TypedProperty<int>((c, v) => { if (c.location.person() != null) { Person p = c.location.person(); p.shadow += v / 100.0; if (p.shadow > 1) p.shadow = 1; else if (p.shadow < 0) p.shadow = 0; } })},
            { "LOCATION_POP_MULT", new TypedProperty<int>((c, v) => { if (c.location.settlement is SettlementHuman) { double multiplier = v / 100.0; ((SettlementHuman)(c.location.settlement)).population = (int)(((SettlementHuman)(c.location.settlement)).population * multiplier); } }) },
            { "DESTROY_LOCATION", new TypedProperty<String>((c, v) => {
                    // The ruler dies first, with the argument as cause. A human settlement then
                    // falls into ruin with the same text, while any other settlement is removed
                    // outright.
                    if (c.location.person() != null)
                        c.location.person().die(v, true);
                    if (c.location.settlement != null)
                    {
                        if (c.location.settlement is SettlementHuman)
                            c.location.settlement.fallIntoRuin(v);
                        else
                            c.location.settlement = null;
                    }
            })},
            { "RULER_DIES", new TypedProperty<String>((c, v) => {
                // Kills the location's ruler, if there is one, with the argument as cause; the
                // settlement itself stays.
                if (c.location.person() != null)
                    c.location.person().die(v, true);
            })},
            { "EXPLORE_RUINS", new TypedProperty<int>((c, v) => {
                    // Adds 1 exploration to each ancient ruins point of interest at the location;
                    // without a settlement nothing changes.
                    if (c.location.settlement != null) {
                        foreach (Subsettlement sub in c.location.settlement.subs) {
                            if (sub is Sub_AncientRuins)
                            {
                                ((Sub_AncientRuins)(sub)).exploration += 1;
                            }
                        }
                    }
            })},
            { "ADD_MODIFIER_DEATH", new TypedProperty<int>((c, v) => { Assets.Code.Property.addToPropertySingleShot("From Event", Assets.Code.Property.standardProperties.DEATH, v, c.location); })},
            { "CITY_REBELS", new TypedProperty<String>((c, v) => {
                // Only a non-capital human settlement that belongs to a Society rebels. The civil
                // war starts with a one-element list holding just this location.
                if (c.location.soc is Society && c.location.settlement is SettlementHuman && c.location != ((Society)(c.location.soc)).getCapital())
                {
                    List<Location> locs = new List<Location>();
                    locs.Add(c.location);
                    ((Society)(c.location.soc)).triggerCivilWar(locs);
                }
            }) },
            { "PAN_TO", new TypedProperty<String>((c, v) => { GraphicalMap.panTo(c.location.hex); }) },
            { "OPHANIM_TAKE_OVER", new TypedProperty<String>((c, v) => { if (c.location.settlement is SettlementHuman) ((SettlementHuman)c.location.settlement).ophanimTakeOver = true; }) },
            { "INCREASE_ALL_DANGER", new TypedProperty<int>((c, v) => { foreach (Challenge chall in c.location.GetChallenges()) { if (chall.isGoodTernary() != -1) { chall.addedDanger += v; } } }) },
            { "SUMMON_FIRST_DAUGHTER", new TypedProperty<String>((c, v) => {
                // Starts at 20 HP and adds the per-daughter parameter once for each custom minion
                // whose specialValue equals the fixed constant below. It counts across every UA at
                // the acting unit's location, the acting unit included. With two such minions the
                // result is 20 plus twice the parameter.
                int hp = 20;
                foreach(Unit u in c.unit.location.units)
                {
                    if(u is UA)
                    {
                        foreach(Minion m in ((UA)(u)).minions)
                        {
                            if(m is M_EventCustom)
                            {
                                if(((M_EventCustom)(m)).specialValue == 1940637111)
                                {
                                    hp += c.map.param.ch_summonFirstDaughter_HPPerDaughter;
                                }
                            }
                        }
                    }
                }
                // The daughter is placed at the context location, which need not be the unit
                // location used for counting above. It belongs to the dark society and is added to
                // both unit lists.
                UM_FirstDaughter firstDaughter = new UM_FirstDaughter(c.location, c.map.soc_dark, hp);
                firstDaughter.location.units.Add(firstDaughter);
                c.map.units.Add(firstDaughter);

                // The popup reports maxHp as read after construction, together with the acting
                // unit's name.
                c.map.world.prefabStore.popMsg("The First Daughter is beyond any single human's ability to combat. She fights as an army, and can only be destroyed by large military forces.\n\nShe cannot leave the desert, but will cause the terrain near her to turn arid and uninhabitable automatically, devastating her location and adjacent ones, easily eradicating human settlments.\n\nAs she destroys the climate of human settlements she will gain menace, and humanity will send its armies against her.\n\nHer hitpoints are determined by the number of daughter minions which "+c.unit.getName()+" has under their command. She has "+firstDaughter.maxHp.ToString()+"HP");
            }) },
            { "ADD_MODIFIER", new TypedProperty<String>((c, v) => {
                // The argument has the form "name;image;description", split on semicolons. Fewer
                // than three parts throws IndexOutOfRangeException, and a description containing a
                // semicolon is cut at it.
                String[] args = v.Split(';');
                Pr_EventCustom p = new Pr_EventCustom(c.location);
                p.customName = args[0];
                p.imageKey = args[1];
                p.customDesc = args[2];
                c.location.properties.Add(p);
            }) },
            { "REMOVE_MODIFIER", new TypedProperty<String>((c, v) =>
            {
                // Keeps the last property whose getName equals the argument exactly, with case
                // intact. It is removed only after the loop, because removing from a List while
                // foreach enumerates it throws InvalidOperationException. At most one match is
                // removed per call.
                Assets.Code.Property p = null;
                foreach(Assets.Code.Property prop in c.location.properties)
                {
                    if(prop.getName()==v)
                    {
                        p = prop;
                    }
                }

                if(p!=null)
                {
                    c.location.properties.Remove(p);
                }
            }) },
            { "INCREASE_UNREST", new TypedProperty<int>((c, v) => {  Assets.Code.Property.addToProperty("From Event", Assets.Code.Property.standardProperties.UNREST, v, c.location); }) },
            { "CHANGE_UNREST", new TypedProperty<int>((c, v) => { Assets.Code.Property.addToProperty("From Event", Assets.Code.Property.standardProperties.UNREST, v, c.location); }) },
            { "CHANGE_PLAGUE", new TypedProperty<int>((c, v) => { Assets.Code.Property.addToProperty("From Event", Assets.Code.Property.standardProperties.PLAGUE, v, c.location); }) },
            { "CHANGE_PLAGUE_IMMUNITY", new TypedProperty<int>((c, v) => { Assets.Code.Property.addToProperty("From Event", Assets.Code.Property.standardProperties.PLAGUE_IMMUNITY, v, c.location); }) },
            { "CHANGE_DEVASTATION", new TypedProperty<int>((c, v) => { Assets.Code.Property.addToProperty("From Event", Assets.Code.Property.standardProperties.DEVASTATION, v, c.location); }) },
            { "CHANGE_POLITICAL_AGITATION", new TypedProperty<int>((c, v) => { Assets.Code.Property.addToProperty("From Event", Assets.Code.Property.standardProperties.POLITICAL_AGITATION, v, c.location); }) },
            { "CHANGE_POLITICAL_INSTABILITY", new TypedProperty<int>((c, v) => { Assets.Code.Property.addToProperty("From Event", Assets.Code.Property.standardProperties.POLITICAL_INSTABILITY, v, c.location); })},

            { "CHANGE_WARD", new TypedProperty<int>((c, v) => { Assets.Code.Property.addToProperty("From Event", Assets.Code.Property.standardProperties.WARD, v, c.location); })},
            { "CHANGE_WELL_OF_SHADOWS", new TypedProperty<int>((c, v) => { Assets.Code.Property.addToProperty("From Event", Assets.Code.Property.standardProperties.WELL_OF_SHADOWS, v, c.location); }) },

            { "CHANGE_DEATH", new TypedProperty<int>((c, v) => { Assets.Code.Property.addToProperty("From Event", Assets.Code.Property.standardProperties.DEATH, v, c.location); }) },
            { "CHANGE_HUNGER", new TypedProperty<int>((c, v) => { Assets.Code.Property.addToProperty("From Event", Assets.Code.Property.standardProperties.FAMINE, v, c.location); }) },
            { "CHANGE_MADNESS", new TypedProperty<int>((c, v) => { Assets.Code.Property.addToProperty("From Event", Assets.Code.Property.standardProperties.MADNESS, v, c.location); }) },
            { "CHANGE_ARCANE_FORTRESS", new TypedProperty<int>((c, v) => { Assets.Code.Property.addToProperty("From Event", Assets.Code.Property.standardProperties.ARCANE_FORTRESS, v, c.location); }) },
            { "CHANGE_GEOMANCY", new TypedProperty<int>((c, v) => { Assets.Code.Property.addToProperty("From Event", Assets.Code.Property.standardProperties.GEOMANCY, v, c.location); }) },

            { "BRIBE_GUARDS", new TypedProperty<int>((c, v) => { Pr_BribedGuards pgo = new Pr_BribedGuards(c.location); pgo.charge = v;  c.location.properties.Add(pgo); }) },
            { "PLACE_ARCANE_SECRET", new TypedProperty<String>((c, v) => { Pr_ArcaneSecret prm = new Pr_ArcaneSecret(c.location); c.location.properties.Add(prm); }) },
            { "SET_UNIT_COMMANDED", new TypedProperty<String>((c,v) => { UA ag = c.unit as UA; if (ag != null) {ag.corrupted = v.ToLower() == "true"; World.log(c.unit.getName() + "  " + c.unit.isCommandable() + "  " + ag.corrupted); } }) },
            { "CREATE_HERO_WARRIOR", new TypedProperty<String>((c, v) => {
                // The argument has the form "first/house/eventId/graphics". All four parts must be
                // present because args[3] is always read, though the last two may be empty.
                String[] args = v.Split('/');

                // Falls back to the neutral society when the location's owner is not a Society.
                Society soc = null;
                if (c.location.soc is Society)
                    soc = ((Society)(c.location.soc));
                else
                    soc = c.map.soc_neutral;
                // A new House is created for every hero, so heroes made this way never share a
                // house with anyone.
                Person p = new Person(soc, new House(c.map));
                UAG u = new UAG_Warrior(c.location, soc, p);
                u.person.firstName = args[0];
                u.person.house.name = args[1];
                // The location is assigned again after the constructor, and then the unit is added
                // to both the location's and the map's unit lists.
                u.location = c.location;
                c.location.units.Add(u);
                c.map.units.Add(u);
                // An empty fourth part leaves the graphics at the person's default.
                if (args[3].Length > 0)
                    u.person.customGraphics = args[3];
                // When an event id is given and exists, that event is shown with a new context
                // built around the hero rather than the current context. An unknown id is skipped
                // without error.
                if (args[2].Length > 0)
                {
                    EventContext nextCtx = EventContext.withUnit(c.map, u);
                    if (EventManager.events.ContainsKey(args[2]))
                        c.map.world.prefabStore.popEvent(EventManager.events[args[2]].data, nextCtx);
                }
            })},
            { "CACHE_GOLD", new TypedProperty<int>((c, v) =>
                {
                    // Moves at most the gold the person holds: v = 50 with 30 gold moves 30. A new
                    // cache property is added at the person's location on each call, even when the
                    // amount is 0.
                    int goldActual = Math.Min(v, c.person.gold);
                    c.person.gold -= goldActual;
                    Pr_ItemCache cache = new Pr_ItemCache(c.person.getLocation());
                    cache.addGold(goldActual);
                    c.person.getLocation().properties.Add(cache);
                })
            },
            { "GAIN_PROFILE", new TypedProperty<int>((c, v) => { c.unit.addProfile(v); }) },
            { "GAIN_MENACE", new TypedProperty<int>((c, v) => { c.unit.addMenace(v); }) },
            { "LOSE_CHALLENGE_PROGRESS", new TypedProperty<int>((c, v) =>
                {
                    // Applies only to a unit performing a challenge. Progress drops by v and is
                    // floored at 0, so progress 4 with v = 10 becomes 0.
                    if (c.unit.task is Task_PerformChallenge)
                    {
                        ((Task_PerformChallenge)(c.unit.task)).progress -= v;
                        if (((Task_PerformChallenge)(c.unit.task)).progress < 0)
                            ((Task_PerformChallenge)(c.unit.task)).progress = 0;
                    }
                })
            },
            { "END_CHALLENGE", new TypedProperty<String>((c, v) =>
                {
                    // Clears the task only when it is a challenge; any other task stays.
                    if(c.unit.task is Task_PerformChallenge)
                    {
                        c.unit.task = null;
                    }
                }
                )},
            { "ADD_HP", new TypedProperty<int>((c, v) =>
                {
                    // Death is checked before the cap. A negative v that takes HP to 0 or below
                    // kills the unit and posts the message, while a large positive v is cut back
                    // to maxHp.
                    c.unit.hp += v;
                    if (c.unit.hp<=0)
                    {
                        c.unit.die(c.unit.map, "Killed by an event outcome");
                        c.map.addUnifiedMessage(c.unit, null, c.unit.getName()+" dies", c.unit.getName()+" has been killed", UnifiedMessage.messageType.AGENT_DIES);
                    }
                    if (c.unit.hp > c.unit.maxHp)
                        c.unit.hp = c.unit.maxHp;
                })
            },
            { "GAIN_XP", new TypedProperty<int>((c, v) => { c.unit.person.receiveXP(v); }) },

            { "GENERATE_MINION", new TypedProperty<String>((c, v) => {
                // The argument has the form "attack/maxHP/maxDefence/cost/name/image", with an
                // optional seventh part for specialValue. "2/5/1/3/Thrall/img" makes a minion at 5
                // of 5 HP.
                String[] args = v.Split('/');
                M_EventCustom minion = new M_EventCustom(c.map);
                minion.att = Int32.Parse(args[0]);
                minion.maxHP = Int32.Parse(args[1]);
                minion.maxDef = Int32.Parse(args[2]);
                minion.cost = Int32.Parse(args[3]);
                // HP starts full, copied from maxHP after it is parsed.
                minion.hp = minion.maxHP;
                minion.name = args[4];
                minion.imageKey = args[5];
                // The seventh part is the value read back by minion_*_special_value and counted by
                // SUMMON_FIRST_DAUGHTER.
                if (args.Length > 6)
                    minion.specialValue = Int32.Parse(args[6]);
                World.log("Minion creation. Name: " + args[4]);
                World.log("Minion creation. Image: " + args[5]);
                // Units that are not UA receive no minion.
                if (c.unit is UA)
                {
                    UA ua = (UA)(c.unit);
                    // For a commandable agent the dismiss prompt is raised with the new minion;
                    // the slot assignment below runs in either case.
                    if (ua.isCommandable())
                    {
                        c.map.world.prefabStore.popMinionDismiss(ua, minion);
                    }

                    // Reservoir choice over the empty slots: the i-th empty slot found replaces
                    // the choice with chance 1/i. With three empties, each one ends up picked with
                    // chance 1/3.
                    int foundEmpties = 0;
                    int chosenSlot = 0;
                    for (int i = 0; i < ua.minions.Length; i++)
                    {
                        if (ua.minions[i] == null)
                        {
                            foundEmpties++;
                            if (Eleven.random.Next(foundEmpties) == 0)
                                chosenSlot = i;
                        }
                    }
                    // With no empty slot, chosenSlot stays 0, so slot 0 is overwritten.
                    ua.minions[chosenSlot] = minion;
                }
            })},
            { "GENERATE_CHALLENGE", new TypedProperty<String>((c, v) => {
                // The argument holds nine slash-separated parts: name, description, danger,
                // progress, flat, sloped and peak terrain danger, then two flavour texts. The five
                // numeric parts must parse as integers.
                String[] args = v.Split('/');
                String name = args[0];
                String description = args[1];
                int danger = Int32.Parse(args[2]);
                int progress = Int32.Parse(args[3]);
                int flatTerrainDanger = Int32.Parse(args[4]);
                int slopedTerrainDanger = Int32.Parse(args[5]);
                int peakDanger = Int32.Parse(args[6]);

                String hFlavor = args[7];
                String mFlavor = args[8];


                // The context location must have a settlement, because the challenge is added to
                // that settlement's custom list.
                Location loc = c.location;
                Ch_EventCustom newChallenge = new Ch_EventCustom(loc, name, description, danger, progress, flatTerrainDanger, slopedTerrainDanger, peakDanger, hFlavor,mFlavor);
                loc.settlement.customChallenges.Add(newChallenge);
            }) },
            { "BEGIN_HIDING", new TypedProperty<string>((c, v) =>
                {
                    // Every unit that is attacking, disrupting or escort-attacking this unit drops
                    // its task, and only then does this unit's task become hiding.
                    Unit u = c.unit;
                    //Any agents or n-agents attacking u stop doing so
                    foreach (Unit unit in c.map.units)
                    {
                        //attack unit
                        if (unit.task is Task_AttackUnit && ((Task_AttackUnit)(unit.task)).target == u)
                            unit.task = null;

                        //disrupt
                        if (unit.task is Task_DisruptUA && ((Task_DisruptUA)(unit.task)).other == u)
                            unit.task = null;

                        //attack with escort
                        if (unit.task is Task_AttackUnitWithEscort && ((Task_AttackUnitWithEscort)(unit.task)).target == u)
                            unit.task = null;
                    }
                    u.task = new Task_InHiding();
                }
            )},
            { "CANCEL_ALL_ATTACKS", new TypedProperty<string>((c, v) =>
                {
                    // Same cancellation loop as BEGIN_HIDING, but the unit keeps its current task.
                    Unit u = c.unit;
                    //Any agents or n-agents attacking u stop doing so
                    foreach (Unit unit in c.map.units)
                    {
                        //attack unit
                        if (unit.task is Task_AttackUnit && ((Task_AttackUnit)(unit.task)).target == u)
                            unit.task = null;

                        //disrupt
                        if (unit.task is Task_DisruptUA && ((Task_DisruptUA)(unit.task)).other == u)
                            unit.task = null;

                        //attack with escort
                        if (unit.task is Task_AttackUnitWithEscort && ((Task_AttackUnitWithEscort)(unit.task)).target == u)
                            unit.task = null;
                    }
                }
            ) },
            { "RANDOM_TELEPORT_TO_LAND", new TypedProperty<string>((c,v)=>
                {
                    // Picks one non-ocean location uniformly, using the same reservoir method; if
                    // every location is ocean, the unit does not move.
                    int foundTerrains = 0;
                    Location chosenTerrain = null;
                    foreach(Location loc in c.map.locations)
                    {
                        if(loc.isOcean)
                        {
                            continue;
                        }
                        foundTerrains+=1;
                        if(Eleven.random.Next(foundTerrains)==0)
                        {
                            chosenTerrain = loc;
                        }
                    }
                    if(chosenTerrain!=null)
                    {
                        // The unit is removed from the old location's list before the field
                        // changes, so it ends up in exactly one location list.
                        c.unit.location.units.Remove(c.unit);
                        c.unit.location = chosenTerrain;
                        c.unit.location.units.Add(c.unit);
                    }

                }
            ) },
            { "ATTACKER_ADD_PROFILE", new TypedProperty<int>((c, v) => { c.combat.att.addProfile(v); }) },
            { "ATTACKER_ADD_MENACE", new TypedProperty<int>((c,v)=> { c.combat.att.addMenace(v); })},
            { "DEFENDER_ADD_PROFILE", new TypedProperty<int>((c, v) => { c.combat.def.addProfile(v); }) },
            { "DEFENDER_ADD_MENACE", new TypedProperty<int>((c,v)=> { c.combat.def.addMenace(v); })},
            { "DEFENDER_GAINS_TRAIT",new TypedProperty<String>((c,v)=>{
                // Only "infamous" is recognised, in any case. Other names do nothing, and a
                // defender who already has the trait does not get a second copy.
                v = v.ToLower();
                if(v=="infamous")
                {
                    bool hadInfamous = false;
                    foreach(Trait t in c.combat.def.person.traits)
                    {
                        if(t is T_Infamous)
                        {
                            hadInfamous = true;
                        }
                    }
                    if(!hadInfamous)
                    {
                        c.combat.def.person.receiveTrait(new T_Infamous());
                    }
                }
            }) },
            { "ATTACKER_GAINS_TRAIT",new TypedProperty<String>((c,v)=>{
                    // Mirror of DEFENDER_GAINS_TRAIT for the attacker.
                    v = v.ToLower();
                    if(v=="infamous")
                    {
                        bool hadInfamous = false;
                        foreach(Trait t in c.combat.att.person.traits)
                        {
                            if(t is T_Infamous)
                            {
                                hadInfamous = true;
                            }
                        }
                        if(!hadInfamous)
                        {
                            c.combat.att.person.receiveTrait(new T_Infamous());
                        }
                    }
            }) },
            { "INFAMOUS_DEATH", new TypedProperty<String>((c,v)=>{
                // Only agents of type UA receive the effect; other units are left as they are.
                if(c.unit is UA)
                {
                    T_Infamous.applyEffects((UA)(c.unit));
                }
            }) },
            { "DEFENDER_HATES_ATTACKER", new TypedProperty<String>((c,v) =>{
                // The attacker's relation id is index + 10000, so attacker index 7 gives 10007. It
                // is removed from both like lists, and then the preference is lowered once.
                int att_index = 10000 + c.combat.att.person.index;
                if(c.combat.def.person.likes.Contains(att_index))
                {
                    c.combat.def.person.likes.Remove(att_index);
                }
                if(c.combat.def.person.extremeLikes.Contains(att_index))
                {
                    c.combat.def.person.extremeLikes.Remove(att_index);
                }
                c.combat.def.person.decreasePreference(att_index);
            }) },
            { "ATTACKER_HATES_DEFENDER", new TypedProperty<String>((c,v) =>{
                // Mirror of DEFENDER_HATES_ATTACKER, with the attacker lowering its view of the
                // defender's id.
                int def_index = 10000 + c.combat.def.person.index;
                if(c.combat.att.person.likes.Contains(def_index))
                {
                    c.combat.att.person.likes.Remove(def_index);
                }
                if(c.combat.att.person.extremeLikes.Contains(def_index))
                {
                    c.combat.att.person.extremeLikes.Remove(def_index);
                }
                c.combat.att.person.decreasePreference(def_index);
            }) },
            { "ATTACKER_LOSE_PREFERENCE_FOR_TAG",new TypedProperty<String>((c,v)=>{
                // Unlike the PERSON_ variants, names are compared with case intact, so a
                // differently cased name finds no tag.
                foreach(int tag in Tags.getAllEnemyTags())
                {
                    if(Tags.getName(tag)==v)
                    {
                        c.combat.att.person.decreasePreference(tag);
                        break;
                    }
                }

                for(int i=0;i<Tags.names.Length;i++)
                {
                    if(Tags.getName(i)==v)
                    {
                        c.combat.att.person.decreasePreference(i);
                        break;
                    }
                }

            })},
            { "ATTACKER_GAINS_PREFERENCE_FOR_TAG", new TypedProperty<String>((c, v) => {
                // Same exact-case two-loop lookup, boosting the attacker's preference.
                foreach (int tag in Tags.getAllEnemyTags())
                {
                    if (Tags.getName(tag) == v)
                    {
                        c.combat.att.person.boostPreference(tag);
                        break;
                    }
                }

                for (int i = 0; i < Tags.names.Length; i++)
                {
                    if (Tags.getName(i) == v)
                    {
                        c.combat.att.person.boostPreference(i);
                        break;
                    }
                }
            }) },
            {"DEFENDER_LOSE_PREFERENCE_FOR_TAG",new TypedProperty<String>((c,v)=>{
                // Logs the request and each candidate name. The second loop returns on its match,
                // which ends the setter just as break would, since nothing follows the loop.
                World.log("Trying to lose preference for tag "+v);
                foreach(int tag in Tags.getAllEnemyTags())
                {
                    if(Tags.getName(tag)==v)
                    {
                        c.combat.def.person.decreasePreference(tag);
                        break;
                    }
                }

                for(int i=0;i<Tags.names.Length;i++)
                {
                    World.log("Tag ID "+i+" resolve to "+Tags.getName(i));
                    if(Tags.getName(i)==v)
                    {
                        World.log("Tag match");
                        c.combat.def.person.decreasePreference(i);
                        return;
                    }
                }

            })},
            { "DEFENDER_GAINS_PREFERENCE_FOR_TAG", new TypedProperty<String>((c, v) => {
                // Same exact-case two-loop lookup, boosting the defender's preference.
                foreach (int tag in Tags.getAllEnemyTags())
                {
                    if (Tags.getName(tag) == v)
                    {
                        c.combat.def.person.boostPreference(tag);
                        break;
                    }
                }
                for (int i = 0; i < Tags.names.Length; i++)
                {
                    if (Tags.getName(i) == v)
                    {
                        c.combat.def.person.boostPreference(i);
                        break;
                    }
                }
            }) },
            { "DECREASE_P1_TO_P2_RELATION", new TypedProperty<String>((c, v) => { c.person.decreasePreference(c._person2.index+10000); }) },
            { "INCREASE_P1_TO_P2_RELATION", new TypedProperty<String>((c, v) => { c.person.boostPreference(c._person2.index+10000); }) },
            { "DECREASE_P2_TO_P1_RELATION", new TypedProperty<String>((c, v) => { c._person2.decreasePreference(c.person.index + 10000); }) },
            { "INCREASE_P2_TO_P1_RELATION", new TypedProperty<String>((c, v) => { c._person2.boostPreference(c.person.index + 10000); }) },
            { "INCREASE_P1_TO_P2_RELATION_LIMITED", new TypedProperty<int>((c, v) => { if(c.person.getTagRanking(c._person2.index + 10000)+1<v ) { c.person.boostPreference(c._person2.index + 10000); } }) },
            { "INCREASE_P2_TO_P1_RELATION_LIMITED", new TypedProperty<int>((c, v) => { if (c._person2.getTagRanking(c.person.index + 10000) + 1 < v) { c._person2.boostPreference(c.person.index + 10000); } }) },
            { "XENOPHOBIA", new TypedProperty<int>((c, v) => { for(int i=0;i<v;i++) c.person.decreasePreference(c._person2.society.index + 20000); }) },
            { "VENDETTA", new TypedProperty<int>((c, v) => {
                // Every living member of the person's house lowers its preference for the other
                // person's house id (house index + 30000) twice per unit of v, so v = 2 gives four
                // decreases for each member.
                foreach(Person p in c.map.persons)
                {
                    if(!p.isDead)
                    {
                        if(p.house==c.person.house)
                        {
                            for(int i=0;i<v;i++)
                            {
                                p.decreasePreference(c._person2.house.index + 30000);
                                p.decreasePreference(c._person2.house.index + 30000);
                            }
                        }
                    }
                }
            }) },

            { "SHOW_EVENT", new TypedProperty<String>((c, v) => { if (EventManager.events.ContainsKey(v)) c.map.world.prefabStore.popEvent(EventManager.events[v].data, c); }) },
            { "SHOW_EVENT_IF_CONDITIONS_MET",new TypedProperty<String>((c,v)=>{ if (EventManager.events.ContainsKey(v)) { if (EventManager.events[v].willTrigger(c)) { c.map.world.prefabStore.popEvent(EventManager.events[v].data, c); } } })},
            { "SHOW_EVENT_IF_CONDITIONS_MET_AND_PROBABILIY",new TypedProperty<String>((c,v)=>{ if (EventManager.events.ContainsKey(v)) { if (EventManager.events[v].willTrigger(c)) { if(Eleven.random.NextDouble()<EventManager.events[v].data.probability) {c.map.world.prefabStore.popEvent(EventManager.events[v].data, c); } } } })},


            { "SHOW_RANDOM_EVENT_WITH_TERM_IN_ID", new TypedProperty<String>((c, v) => {
                // Reservoir choice among all event ids that contain the term, compared
                // case-sensitively. With no match, eventChosen stays empty and nothing is shown.
                int foundEvents = 0;
                String eventChosen = "";
                foreach(String key in EventManager.events.Keys)
                {
                    if(key.Contains(v))
                    {
                        foundEvents++;
                        if (Eleven.random.Next(foundEvents) == 0)
                            eventChosen = key;
                    }
                }
                if (eventChosen != "")
                    if (EventManager.events.ContainsKey(eventChosen)) c.map.world.prefabStore.popEvent(EventManager.events[eventChosen].data, c);
            }) },

            { "SHOW_RANDOM_EVENT_WITH_TERM_IN_ID_CHECKING_CONDITIONS", new TypedProperty<String>((c, v) => {
                // Only ids whose events would trigger in this context count as candidates, so a
                // matching event whose conditions fail is never picked.
                int foundEvents = 0;
                String eventChosen = "";
                foreach(String key in EventManager.events.Keys)
                {
                    if(key.Contains(v))
                    {
                        if(EventManager.events[key].willTrigger(c))
                        {
                            foundEvents++;
                            if (Eleven.random.Next(foundEvents) == 0)
                                eventChosen = key;
                        }
                    }
                }
                if (eventChosen != "")
                    if (EventManager.events.ContainsKey(eventChosen)) c.map.world.prefabStore.popEvent(EventManager.events[eventChosen].data, c);
            }) },

            { "SHOW_RANDOM_EVENT_WITH_TERM_IN_ID_CHECKING_CONDITIONS_AND_PROBABILITY", new TypedProperty<String>((c, v) => {
                // Each candidate must pass its own probability roll before it joins the draw, so
                // an event with probability 0.5 enters the pool about half the time; the pick
                // among the survivors is uniform.
                int foundEvents = 0;
                String eventChosen = "";
                foreach(String key in EventManager.events.Keys)
                {
                    if(key.Contains(v))
                    {
                        if(EventManager.events[key].willTrigger(c))
                        {
                            if(Eleven.random.NextDouble()<EventManager.events[key].data.probability)
                            {
                                foundEvents++;
                                if (Eleven.random.Next(foundEvents) == 0)
                                    eventChosen = key;
                            }
                        }
                    }
                }
                if (eventChosen != "")
                    if (EventManager.events.ContainsKey(eventChosen)) c.map.world.prefabStore.popEvent(EventManager.events[eventChosen].data, c);
            }) },
        };

        /// <summary>
        /// Evaluates a condition. A non-bool result, such as the int from turn + 1, throws instead
        /// of being read as true or false.
        /// </summary>
        public static bool evaluate(EventParser.SyntaxNode root, EventContext ctx)
        {
            if (evaluateNode(root, ctx) is TypedValue<bool> value)
                return value.data;
            else
                throw new Exception("expression does not evaluate to boolean.");
        }

        /// <summary>
        /// Runs one effect. An unknown command name throws, and the argument string goes unchanged
        /// to the property, which converts it.
        /// </summary>
        public static void evaluate(EventData.Effect e, EventContext ctx)
        {
            if (!properties.ContainsKey(e.command))
                throw new Exception("unknown property name " + e.command);

            Property p = properties[e.command];
            p.setValue(ctx, e.argument);
        }

        /// <summary>
        /// Formats any result as text, so 3 + 4 gives "7" and a comparison gives "True" or "False".
        /// </summary>
        public static String evaluateAny(EventParser.SyntaxNode root, EventContext ctx)
        {
            return evaluateNode(root, ctx).ToString();
        }

        /// <summary>
        /// Recursive evaluation: binary nodes evaluate both sides, unary nodes their child, and
        /// leaves become values from literals, fields or variables. Any case not handled, such as
        /// two string operands or a unary operator over a string, falls through to the logging
        /// throw at the end.
        /// </summary>
        private static Value evaluateNode(EventParser.SyntaxNode n, EventContext ctx)
        {
            if (n is EventParser.BinaryNode node)
            {
                // Both sides are always evaluated, so AND and OR do not short-circuit, and every
                // field getter in the expression runs, including any that lack a null check.
                Value lhs = evaluateNode(node.lhs, ctx);
                Value rhs = evaluateNode(node.rhs, ctx);
                (lhs, rhs) = promoteTypes(lhs, rhs);

                // After promotion both sides share one tag, so switching on the left tag is enough
                // to choose the casts. A STRING tag has no case here.
                switch (lhs.type)
                {
                    // Doubles support arithmetic and comparison but not modulo. Equality is exact,
                    // so 0.1 + 0.2 == 0.3 is false.
                    case Type.DOUBLE:
                        double dleft = ((TypedValue<double>)lhs).data;
                        double dright = ((TypedValue<double>)rhs).data;
                        switch (node.token.type)
                        {
                            case EventParser.Token.Type.PLUS:
                                return new TypedValue<double>(dleft + dright);
                            case EventParser.Token.Type.MINUS:
                                return new TypedValue<double>(dleft - dright);
                            case EventParser.Token.Type.EQUALS:
                                return new TypedValue<bool>(dleft == dright);
                            case EventParser.Token.Type.NEQUALS:
                                return new TypedValue<bool>(dleft != dright);
                            case EventParser.Token.Type.LESS:
                                return new TypedValue<bool>(dleft < dright);
                            case EventParser.Token.Type.GREATER:
                                return new TypedValue<bool>(dleft > dright);
                            default:
                                throw new Exception("invalid operation on double types.");
                        }
                    // Int arithmetic stays integral. % follows C#, so -7 % 3 gives -1, and a right
                    // side of 0 throws DivideByZeroException.
                    case Type.INT:
                        int ileft = ((TypedValue<int>)lhs).data;
                        int iright = ((TypedValue<int>)rhs).data;
                        switch (node.token.type)
                        {
                            case EventParser.Token.Type.PLUS:
                                return new TypedValue<int>(ileft + iright);
                            case EventParser.Token.Type.MINUS:
                                return new TypedValue<int>(ileft - iright);
                            case EventParser.Token.Type.MODULO:
                                return new TypedValue<int>(ileft % iright);
                            case EventParser.Token.Type.EQUALS:
                                return new TypedValue<bool>(ileft == iright);
                            case EventParser.Token.Type.NEQUALS:
                                return new TypedValue<bool>(ileft != iright);
                            case EventParser.Token.Type.LESS:
                                return new TypedValue<bool>(ileft < iright);
                            case EventParser.Token.Type.GREATER:
                                return new TypedValue<bool>(ileft > iright);
                            default:
                                throw new Exception("invalid operation on int types.");
                        }
                    // Bools can only be compared and combined; PLUS or LESS on bools throws.
                    case Type.BOOL:
                        bool bleft = ((TypedValue<bool>)lhs).data;
                        bool bright = ((TypedValue<bool>)rhs).data;
                        switch (node.token.type)
                        {
                            case EventParser.Token.Type.EQUALS:
                                return new TypedValue<bool>(bleft == bright);
                            case EventParser.Token.Type.NEQUALS:
                                return new TypedValue<bool>(bleft != bright);
                            case EventParser.Token.Type.AND:
                                return new TypedValue<bool>(bleft && bright);
                            case EventParser.Token.Type.OR:
                                return new TypedValue<bool>(bleft || bright);
                            default:
                                throw new Exception("invalid operation on bool types.");
                        }
                }
            } else if (n is EventParser.UnaryNode unode)
            {
                // Unary minus works only on numbers and NOT only on bools; a string child has no
                // case and falls to the final throw.
                Value child = evaluateNode(unode.child, ctx);
                switch (child.type)
                {
                    case Type.DOUBLE:
                        double child_double = ((TypedValue<double>)child).data;
                        switch (unode.token.type)
                        {
                            case EventParser.Token.Type.MINUS:
                                return new TypedValue<double>(-child_double);
                        }
                        throw new Exception("invalid operation on double type.");
                    case Type.INT:
                        int child_int = ((TypedValue<int>)child).data;
                        switch (unode.token.type)
                        {
                            case EventParser.Token.Type.MINUS:
                                return new TypedValue<int>(-child_int);
                        }
                        throw new Exception("invalid operation on in type.");
                    case Type.BOOL:
                        bool child_bool = ((TypedValue<bool>)child).data;
                        switch (unode.token.type)
                        {
                            case EventParser.Token.Type.NOT:
                                return new TypedValue<bool>(!child_bool);
                        }
                        throw new Exception("invalid operation on bool type.");
                }
            } else
            {
                switch (n.token.type)
                {
                    // A literal that contains a dot becomes a double, otherwise an int: "3" is int
                    // 3 and "3.0" is double 3.0. This matters because modulo only works on ints.
                    case EventParser.Token.Type.NUMBER:
                        if (n.token.value.Contains('.'))
                            return new TypedValue<double>(Convert.ToDouble(n.token.value));
                        else
                            return new TypedValue<int>(Convert.ToInt32(n.token.value));
                    case EventParser.Token.Type.BOOLEAN:
                        return new TypedValue<bool>(Convert.ToBoolean(n.token.value));
                    // All four field token kinds share the one fields table, so the token kind
                    // does not limit which names can be used; an unknown name throws.
                    case EventParser.Token.Type.LOCATION_FIELD:
                    case EventParser.Token.Type.PERSON_FIELD:
                    case EventParser.Token.Type.UNIT_FIELD:
                    case EventParser.Token.Type.WORLD_FIELD:
                        if (!fields.ContainsKey(n.token.value))
                            throw new Exception("unknown field name: " + n.token.value);
                        return fields[n.token.value].getValue(ctx);
                    // Environment variables come back as strings and are converted later by
                    // promoteTypes to match the other operand.
                    case EventParser.Token.Type.VARIABLE:
                        return new TypedValue<String>(ctx.readEnvironment(n.token.value));
                    default:
                        throw new Exception("invalid atom type.");
                }
            }

            World.log("Unable to evaluate node " + (n.token!=null?n.token.ToString():""));
            throw new Exception("unable to evaluate node. " + (n.token!=null ? n.token.ToString() : ""));
        }

        /// <summary>
        /// Brings both operands to one type. A string side is first coerced to the other side's
        /// type, then an int paired with a double is widened. A variable "5" against the int field
        /// turn becomes int 5; int 3 against 2.5 becomes 3.0 and 2.5. A bool against a number
        /// throws.
        /// </summary>
        private static (Value, Value) promoteTypes(Value a, Value b)
        {
            // Coercion runs left then right; if both sides are strings, each hint is STRING, so
            // both stay strings and evaluateNode later fails on them.
            if (a.type == Type.STRING)
                a = coerceType((TypedValue<string>)a, b.type);
            if (b.type == Type.STRING)
                b = coerceType((TypedValue<string>)b, a.type);

            // From here on, the only mismatches left are int with double, in either order, or a
            // bool or string against something else.
            if (a.type == b.type)
                return (a, b);
            if (a.type == Type.DOUBLE)
            {
                if (b.type == Type.INT)
                    return (a, new TypedValue<Double>(((TypedValue<int>)b).data));
                else
                    throw new Exception("cannot convert operand to double.");
            } else if (a.type == Type.INT)
            {
                if (b.type == Type.DOUBLE)
                    return (new TypedValue<Double>(((TypedValue<int>)a).data), b);
                else
                    throw new Exception("cannot convert operand to int.");
            }
            else
                throw new Exception("incompatible types in binary operands.");
        }

        /// <summary>
        /// Converts environment text to the hinted type. An empty string becomes 0, 0.0 or false
        /// instead of throwing, and non-empty text that does not parse throws FormatException.
        /// </summary>
        private static Value coerceType(TypedValue<string> v, Type hint)
        {
            switch (hint)
            {
                case Type.DOUBLE:
                    if (v.data == "") return new TypedValue<Double>(0);
                    return new TypedValue<Double>(Convert.ToDouble(v.data));
                case Type.INT:
                    if (v.data == "") return new TypedValue<int>(0);
                    return new TypedValue<int>(Convert.ToInt32(v.data));
                case Type.BOOL:
                    if (v.data == "") return new TypedValue<bool>(false);
                    return new TypedValue<bool>(Convert.ToBoolean(v.data));
            }
            // Only reached for a STRING hint, which returns the value unchanged.
            return v;
        }
    }
}
