using System.Collections.Generic;

namespace Assets.Code.Intents
{
    /// <summary>
    /// The god played by the game itself (the console's "automatic"). Each turn it picks the human
    /// settlement to work on, recruits agents while points and slots allow, and picks the mode; each
    /// agent without a task is handed to the OverAI for its kind, or for the current mode.
    /// </summary>
    public class Overmind_Automatic
    {
        public enum aiMode { SHADOW, MAGIC, DEEP_ONES, OPHANIM }

        public Overmind overmind;
        public Map map;
        // Index into map.locations; the OverAIs read it directly, so it is always a valid index.
        public int target_infiltration;
        public OverAI_Shadow aiShadow;
        public OverAI_Magic aiMagic;
        public OverAI_DeepOnes aiDeepOnes;
        public OverAI_Ophanim aiOphanim;
        public OverAI_Infiltrate aiInfiltrate;
        public OverAI_Assassin aiAssassin;
        public OverAI_OrcWrangler aiOrcWrangler;
        public aiMode currentMode;

        public Overmind_Automatic(Overmind overmind)
        {
            this.overmind = overmind;
            this.map = overmind.map;
            aiShadow = new OverAI_Shadow(overmind);
            aiMagic = new OverAI_Magic(overmind);
            aiDeepOnes = new OverAI_DeepOnes(overmind);
            aiOphanim = new OverAI_Ophanim(overmind);
            aiInfiltrate = new OverAI_Infiltrate(overmind);
            aiAssassin = new OverAI_Assassin(overmind);
            aiOrcWrangler = new OverAI_OrcWrangler(overmind);
        }

        public void turnTick()
        {
            chooseTarget();
            recruit();
            currentMode = chooseMode();

            // Hiding lasts until the player calls the agent out, so the side does once the agent's
            // menace and profile are down to their minimum.
            foreach (Unit u in overmind.agents)
            {
                if (u.task is Task_InHiding && u.menace <= u.inner_menaceMin && u.profile <= u.inner_profileMin)
                {
                    u.task = null;
                }
            }
        }

        /// <summary>
        /// The Ophanim play their own game; a deep one cult on the map must be kept safe as it
        /// matures; an agent with arcane knowledge lets the side play magic; otherwise it spreads
        /// shadow.
        /// </summary>
        public aiMode chooseMode()
        {
            if (overmind.god is God_Ophanim)
            {
                return aiMode.OPHANIM;
            }
            foreach (Location l in map.locations)
            {
                foreach (Property p in l.properties)
                {
                    if (p is Pr_DeepOneCult)
                    {
                        return aiMode.DEEP_ONES;
                    }
                }
            }
            foreach (Unit u in overmind.agents)
            {
                if (u.person == null) continue;
                foreach (Trait t in u.person.traits)
                {
                    if (t is T_ArcaneKnowledge)
                    {
                        return aiMode.MAGIC;
                    }
                }
            }
            return aiMode.SHADOW;
        }

        /// <summary>
        /// A human settlement of a society not yet under half shadow (one the victory count still
        /// calls safe).
        /// </summary>
        public bool isATarget(Location l)
        {
            return l.settlement is SettlementHuman && l.soc is Society && l.settlement.shadow < 0.5;
        }

        /// <summary>
        /// The target is kept until it falls to the shadow or is lost, then the target nearest the
        /// first of the god's agents replaces it.
        /// </summary>
        public void chooseTarget()
        {
            if (isATarget(map.locations[target_infiltration])) return;

            Location from = null;
            foreach (Unit u in overmind.agents)
            {
                from = u.location;
                break;
            }
            Location best = null;
            int bestDist = 0;
            foreach (Location l in map.locations)
            {
                if (!isATarget(l)) continue;
                int dist = (from == null) ? 0 : map.getStepDist(from, l);
                if (best == null || dist < bestDist)
                {
                    best = l;
                    bestDist = dist;
                }
            }
            if (best != null)
            {
                target_infiltration = best.index;
                World.log("Automatic AI targets " + best.getName(true));
            }
        }

        /// <summary>
        /// The target's nation, and the groups bordering it (orcs there, once subjugated, raid it).
        /// </summary>
        public bool sgIsATarget(int index)
        {
            SocialGroup soc = map.locations[target_infiltration].soc;
            if (soc == null) return false;
            if (soc.index == index) return true;
            foreach (SocialGroup sg in soc.lastTurnNeighbours)
            {
                if (sg.index == index) return true;
            }
            return false;
        }

        /// <summary>
        /// Recruits as the agent-creation popup does, while there is a point and a free slot: a
        /// fully enshadowed hero first, as they keep their stats, items and minions, else any of the
        /// god's agent types at random, placed at the valid location nearest the target.
        /// </summary>
        public void recruit()
        {
            while (overmind.availableEnthrallments > 0 && overmind.nEnthralled < overmind.getAgentCap())
            {
                UAE_Abstraction abstraction = null;
                foreach (Unit u in map.units)
                {
                    UAG hero = u as UAG;
                    if (hero != null && !hero.isDead && hero.person.shadow >= 0.98 && !hero.isCommandable())
                    {
                        abstraction = new UAE_Abstraction(map, hero);
                        break;
                    }
                }
                if (abstraction == null)
                {
                    List<UAE_Abstraction> choices = new List<UAE_Abstraction>();
                    choices.AddRange(overmind.agentsUnique);
                    choices.AddRange(overmind.agentsGeneric);
                    if (choices.Count == 0) return;
                    abstraction = choices[Eleven.random.Next(choices.Count)];
                }

                Location target = map.locations[target_infiltration];
                Location best = null;
                int bestDist = 0;
                foreach (Location l in map.locations)
                {
                    if (!abstraction.validTarget(l)) continue;
                    int dist = map.getStepDist(l, target);
                    if (best == null || dist < bestDist)
                    {
                        best = l;
                        bestDist = dist;
                    }
                }
                if (best == null) return;
                World.log("Automatic AI recruits " + abstraction.getName() + " at " + best.getName(true));
                abstraction.createAgent(best);
            }
        }

        /// <summary>
        /// An agent keeps the task it has (the OverAIs may not be handed one mid-challenge).
        /// Warlords wrangle orcs, the Cursed hunts heroes, the Hierophant and the Courtier infiltrate;
        /// every other agent plays the current mode.
        /// </summary>
        public void UAAI(UA uA)
        {
            if (uA.task != null) return;

            if (uA is UAE_Warlord)
            {
                aiOrcWrangler.turnTick(uA);
            }
            else if (uA is UAE_Cursed)
            {
                aiAssassin.turnTick(uA);
            }
            else if (uA is UAE_Hierophant || uA is UAE_Courtier)
            {
                aiInfiltrate.turnTick(uA);
            }
            else if (currentMode == aiMode.OPHANIM)
            {
                aiOphanim.turnTick(uA);
            }
            else if (currentMode == aiMode.DEEP_ONES)
            {
                aiDeepOnes.turnTick(uA);
            }
            else if (currentMode == aiMode.MAGIC)
            {
                aiMagic.turnTick(uA);
            }
            else
            {
                aiShadow.turnTick(uA);
            }
        }
    }
}
