/*
 * Defines a Lore challenge that curses the house of a location's ruler with a Curse_DeepOne. Its
 * menace is read live from the Deep One Cult property passed in, and each turn's progress equals
 * the agent's Lore, with a floor of 1. valid() requires a ruler with shadow of at least 0.5,
 * requires every Pr_DeepOneCult here to have charge of at least 100, and refuses a house that
 * already carries the curse. complete() then adds the curse and sets the result message, and it
 * pops a narrative event for this location when the event table holds the matching key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code {
    public class Ch_CallOfTheDeep : Challenge {
        /// <summary>
        /// Cult property whose menace this challenge reports as its own. It is read on every
        /// getMenace call, so later changes to the cult show through.
        /// </summary>
        public Pr_DeepOneCult deepOnes;
        public Ch_CallOfTheDeep (Location loc, Pr_DeepOneCult cult) : base(loc) {
            deepOnes = cult;
        }

        public override double getMenace () {
            return deepOnes.menace;
        }

        public override string getName () {
            return "Call of the Deep";
        }

        public override string getRestriction () {
            return "Requires a ruler with shadow > 50% and a Deep One Cult with charge > 100%";
        }

        public override string getDesc () {
            return "Curses the ruler of this place, and their <b>House</b>, to the Call of the Abyss. They will be forced to routinely perform an action (or challenge if they are a hero) to maintain their humanity, or the Call will overwhelm them, and they will return to the sea, to become a non-commandable Deep One agent who will attempt to spread the Deep One Cult.";
        }

        public override string getCastFlavour () {
            return "There are some for which humanity is a choice. Their blood slowly chills and their thoughts wander to the darkest parts of the world, a hundred fathoms beneath the waves, where the sun will never reach. Every day they must fight the urge to leave their human lives behind and begin something new.";
        }
        public override challengeStat getChallengeType () {
            return challengeStat.LORE;
        }
        public override double getProfile () {
            return 70;
        }
        public override int getCompletionProfile () {
            return 5;
        }
        public override double getProgressPerTurnInner (UA unit, List<ReasonMsg> msgs) {
            // Lore is clamped to at least 1 so progress never stalls; for example, Lore 0 still
            // gives 1 per turn, and the logged reason shows the same clamped value.
            msgs?.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            return Math.Max(1, unit.getStatLore());
        }
        public override double getComplexity () {
            return 25;
        }

        public override Sprite getSprite () {
            return map.world.iconStore.deepOnes;
        }

        public override int isGoodTernary () {
            return -1;
        }

        public override bool validFor (UA ua) {
            return true;
        }

        public override int getCompletionMenace () {
            return 10;
            
        }
        public override int getSimplificationLevel () {
            return 0;
        }
        public override void complete(UA u) {
            // Without a ruler there is no house to curse, so completion does nothing and leaves
            // msgString unchanged.
            if (location.person() == null) return;
            // The curse is added to the ruler's house rather than to the ruler, so it applies to
            // the house as a whole.
            location.person().house.curses.Add(new Curse_DeepOne());
            msgString = "House " + location.person().house.name + " has been cursed with The Call of the Abyss. The rulers and heroes of this <b>house</b> (not simply blood relatives) will have access to two actions/challenges, to maintain their humanity or descend. The call will constantly gain strength, causing the desire to descend to increase. If they perform a maintain humanity action/challenge the call will reset to zero, but if their sanity drops, or if they get distracted at a critical moment, the call will overwhelm them. Exhaustion, too, accumulates as they fight the curse.";
            // The event is shown only if its key is registered; otherwise completion ends with
            // just the curse and the message.
            if (EventManager.events.ContainsKey("anw.deepOneCurse")) {
                EventContext evc = EventContext.withLocation(map, location);
                evc.map.world.prefabStore.popEvent(EventManager.events["anw.deepOneCurse"].data,evc, "The House of "+location.person().house.name+ " has been afflicted with the Call of The Abyss. Their dreams are of drowning, stepping into the ocean at night and simply walking into the black. They awake screaming, and gasping for air. Their flesh feels cold to the touch, and hard, as if there were a layer growing beneath. Worse, is that the dreams slowly become less terrifying. Slowly, the sensation of drowning is being replaced by the feeling of walking home...\n\nThey must force themselves to maintain their humanity, but will slowly lose the battle. Their sanity and lack of shadow will help protect them, if they can remain sane and non-enshadowed.", true);
            }
            
        }

        public override bool valid () {
            if (location.person() == null) return false;
            // Shadow is a fraction from 0 to 1 here: 0.5 passes and 0.49 fails.
            if (location.person().shadow < 0.5) return false;
            // Any cult property under 100 charge blocks the challenge. A location with no cult
            // property at all passes this loop.
            foreach (Property p in location.properties) {
                if (p is Pr_DeepOneCult) {
                    if (p.charge < 100) return false;
                }
            }
            // Refuses a second Curse_DeepOne on the same house, so curses cannot stack through
            // repeated completions.
            foreach (Curse curse in location.person().house.curses) {
                if (curse is Curse_DeepOne) return false;
            }
            return true;
        }

        public override int[] buildPositiveTags () {
            return new int[] { Tags.DEEPONES };
        }

        public override int[] buildNegativeTags () {
            return new int[] { };
        }
    }
}
