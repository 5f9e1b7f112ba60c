/*
 * Defines the channelled Lore challenge by which the chosen one ends the game; completing it calls
 * map.overmind.defeat. valid requires world panic at or above panic_forChosenOneVictory and no end
 * of game yet. validFor restricts it to the unit returned by awarenessManager.getChosenOne after
 * burn-in, subject to the cooldowns on that unit's T_ChosenOne trait. onBegin stamps the attempt
 * turn on that trait, which feeds the attempt cooldown checked in validFor.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Code
{
    public class Ch_FulfillTheProphecy : Challenge
    {
        public Ch_FulfillTheProphecy(Location loc) : base(loc)
        {
        }


        public override string getName()
        {
            return "Fulfil the Prophecy";
        }


        public override double getProfile()
        {
            return 1000;
        }


        public override double getMenace()
        {
            return 0;
        }


        public override double getChannellingDanger()
        {
            // Channelling danger uses the level-one parameter.
            return map.param.mg_channellingDanger_level1;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {


            // Starts from the base utility, then adds a fixed cost, a panic term and an arcane
            // fortress term, recording each in msgs when a list is given.
            double final = base.getUtility(ua,msgs);

            double val = -100;
            final += val;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Cost to Self", val));
            }

            // Scales with world panic; for example, a motivation parameter of 200 with panic 0.5
            // adds 100.
            val = map.param.ch_fullfillProphecyMotivation * map.worldPanic;
            final += val;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("World Panic", val));
            }


            // Adds a penalty of 100 minus the ARCANE_FORTRESS level, so a level of 0 gives -100
            // and a level of 100 gives 0.
            val = -1 * (100 - location.getStandardPropertyLevel(Property.standardProperties.ARCANE_FORTRESS));
            final += val;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("No Arcane Fortress", val));
            }

            return final;
        }


        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Lore", unit.getStatLore()));
            }
            // Progress is the raw lore stat with no floor of 1, so zero lore makes no progress.
            return unit.getStatLore();
        }





        public override double getComplexity()
        {
            return 50;
        }


        public override void onBegin(Unit unit)
        {
            base.onBegin(unit);
            // Records this turn as the last attempt on every T_ChosenOne trait, which starts the
            // attempt cooldown checked by validFor.
            foreach(Trait t in unit.person.traits)
            {
                if(t is T_ChosenOne)
                {
                    ((T_ChosenOne)t).lastAttemptedUlt = map.turn;
                }
            }
        }

        public override bool validFor(UA ua)
        {
            if (!map.burnInComplete) return false;
            // Only the unit returned by getChosenOne may attempt this.
            if (ua != map.awarenessManager.getChosenOne()) return false;

            //Continue in progress
            Task_PerformChallenge task = ua.task as Task_PerformChallenge;
            // A unit already performing this challenge stays valid, so the attempt stamp set in
            // onBegin does not cancel work in progress.
            if(task != null && task.challenge == this)
            {
                return true;
            }


            foreach (Trait t in ua.person.traits)
            {
                if(t is T_ChosenOne)
                {
                    // Both cooldowns must have passed; for example, with ch_chosenOneCooldown 10
                    // at turn 50, lastUlt must be below 40.
                    if (((T_ChosenOne)t).lastUlt < map.turn - map.param.ch_chosenOneCooldown && ((T_ChosenOne)t).lastAttemptedUlt < map.turn - map.param.ch_chosenOneAttemptCooldown)
                    {
                        return true;
                    }
                    // When the cooldowns block the attempt, logs the trait's two timestamps and
                    // the unit's current task.
                    World.log("Fulfill failure " + ((T_ChosenOne)t).lastUlt + " " + ((T_ChosenOne)t).lastAttemptedUlt + " " + ua.task);
                }
            }
            return false;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.theProphecy;
        }

        public override bool isChannelled()
        {
            return true;
        }
        public override int isGoodTernary()
        {
            return 1;
        }

        public override string getDesc()
        {
            return "Save the world from the coming darkness, like the ancient prophecy says. Can only be done by the Chosen One in the direst of times, when world panic is high and after they have accomplished their first prophecy steps.";
        }

        public override void complete(UA u)
        {
            // Completion calls overmind.defeat with a message naming the completing unit.
            map.overmind.defeat(u.getName() + " has fulfilled the prophecy, and saved the world from your onslaught");
        }



        public override bool valid()
        {
            // Once the end of game has been reached, the challenge is never valid again.
            if (map.overmind.endOfGameAchieved) return false;
            return map.worldPanic >= map.param.panic_forChosenOneVictory;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] {Tags.AMBITION };
        }
        public override int[] buildNegativeTags()

        {
            return new int[] {};
        }
    }
}
