/*
 * Each turn, the monster group advances the action it is working on and completes it once enough
 * turns have passed. If it then has no action, it picks the offered action with the highest
 * positive utility. Progress is kept in actionUnderway and actionProgress, and getActions supplies
 * the candidates each turn.
 */
using System.Collections.Generic;
using UnityEngine;

// A SocialGroup class that automatically picks and completes actions, preferring the most useful action.

namespace Assets.Code {
    public abstract class SG_ActionTakingMonster : SocialGroup {
        public MonsterAction actionUnderway;
        public int actionProgress = 0;

        public SG_ActionTakingMonster( Map map ) : base( map ) {
        }

        public override void turnTick() {
            base.turnTick();
            if( actionUnderway != null ) {
                // An action that getActions no longer offers is dropped along with its progress,
                // so the selection below can pick a new one in the same turn.
                if( !getActions().Contains( actionUnderway ) ) {
                    actionUnderway = null;
                    actionProgress = 0;
                } else {
                    actionProgress++;

                    // Progress starts counting on the turn after the action is chosen. For
                    // example, with 3 turns required, an action picked on turn t completes on turn
                    // t+3.
                    if( actionProgress >= actionUnderway.getTurnsRequired() ) {
                        actionUnderway.complete();
                        actionProgress = 0;
                        actionUnderway = null;
                    }
                }
            }

            if( actionUnderway == null ) {
                List<MonsterAction> current = getActions();
                // Starting at 0 means only an action with utility above zero can be chosen, and a
                // tie keeps the earlier action. If nothing qualifies, actionUnderway stays null
                // and selection runs again next turn.
                double bestUtility = 0;
                MonsterAction bestAction = null;
                foreach( MonsterAction action in current ) {
                    double util = action.getUtility( null );
                    if( util > bestUtility ) {
                        bestUtility = util;
                        bestAction = action;
                    }
                }

                actionUnderway = bestAction;
            }
        }

        public abstract List<MonsterAction> getActions();
    }
}
