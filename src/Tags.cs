/*
 * Defines the integer tag code space used for personality traits, enemy kinds, stats and
 * references to persons, societies and houses, and turns tags into display text. Tags -4 to -1 are
 * stats, 0 to 6 are abstract traits indexing names and flavourSets, and 100 and up index
 * namesEnemies. The 10000, 20000 and 30000 blocks offset into persons, social groups and houses on
 * World.staticMap. generatePersonalityDescriptor builds an English trait list from a person's like
 * and hate tags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code{
	public class Tags{
		public Map map;
		/// <summary>
		/// Stat tags are negative so they cannot clash with the trait indexes starting at 0.
		/// getName handles them by explicit comparison.
		/// </summary>
		public static int COMMAND=-4;
		public static int MIGHT=-3;
		public static int INTRIGUE=-2;
		public static int LORE=-1;

		/// <summary>
		/// Values 0 to 6 double as indexes into names and into the rows of flavourSets, so their
		/// order must match both arrays.
		/// </summary>
		public static int CRUEL=0;
		public static int COMBAT=1;
		public static int AMBITION=2;
		public static int COOPERATION=3;
		public static int DANGER=4;
		public static int GOLD=5;
		public static int MADNESS=6;

		/// <summary>
		/// Enemy tags start at 100, and tag-100 indexes namesEnemies. getAllEnemyTags checks this
		/// correspondence.
		/// </summary>
		public static int ORC=100;
		public static int UNDEAD=101;
		public static int DISEASE=102;
		public static int SHADOW=103;
		public static int DISCORD=104;
		public static int DEEPONES=105;

		public static int highestValue=-1;
		public static string[] names=new string[]{"Cruelty", "Combat", "Ambition", "Co-Operation","Danger","Gold","Madness"};
		public Tags(Map map){
		}

		/// <summary>
		/// One row per abstract trait, in tag order. The columns run from extreme hate (0) through
		/// hate (1) and like (2) to extreme like (3).
		/// </summary>
		public static string[][] flavourSets=new string[][]{
			new string[]{"compassionate","kind","cruel","sadistic"},//CRUEL
			new string[]{"pacifistic","peaceful","violent","bloodthirsty"},//COMBAT
			new string[]{"self-effacing","unassuming","ambitious","megalomaniacal"},//AMBITION
			new string[]{"unwaveringly self-interested","unhelpful","co-operative","obessively communal"},//COOPERATION
			new string[]{"deeply cowardly","risk-averse","brave","self-destructively reckless"},//DANGER
			new string[]{"ascetic","generous","greedy","plutomaniacal"},//GOLD
			new string[]{"rigidly orthodox","conventional","unwisely open-minded","fascinated with insanity"}//MADNESS
		};


		/// <summary>
		/// Collects words in the order extreme hates, hates, likes, extreme likes. Tags outside 0
		/// to 99, such as enemies and stats, are skipped.
		/// </summary>
		public static string generatePersonalityDescriptor(Person p){
			string s="";
			List<string> ss=new List<string>();
			foreach (int a in p.extremeHates){
				if (a>=0&&a<100){
					ss.Add(flavourSets[a][0]);
				}
			}
			foreach (int a in p.hates){
				if (a>=0&&a<100){
					ss.Add(flavourSets[a][1]);
				}
			}
			foreach (int a in p.likes){
				if (a>=0&&a<100){
					ss.Add(flavourSets[a][2]);
				}
			}
			foreach (int a in p.extremeLikes){
				if (a>=0&&a<100){
					ss.Add(flavourSets[a][3]);
				}
			}
			// An empty list yields "unremarkable" and one word is returned alone. For more, every
			// word but the last is followed by ", " except the second-to-last, which gets " "
			// before "and ". For example, kind, violent, greedy gives "kind, violent and greedy".
			if (ss.Count==0){
				s+="unremarkable";
			}else if (ss.Count==1){
				s+=ss[0];
			}else{
				while (ss.Count>1){
					s+=ss[0];
					ss.RemoveAt(0);

					if (ss.Count>1){
						s+=", ";
					}else{
						s+=" ";
					}
				}
				s+="and "+ss[0];
			}

			return s;
		}

		public static string[] namesEnemies=new string[]{"Orc", "Undead", "Disease","Shadow","Discord","Deep Ones"};
		public static int[][] tagGroupingMap;

		/// <summary>
		/// Returns 100 to 105, one per namesEnemies entry. It throws "Bad mapping in tags" if
		/// getName for any of them disagrees with the array entry.
		/// </summary>
		public static int[] getAllEnemyTags(){
			int[] tags=new int[namesEnemies.Length];
			for (int i=0; i<tags.Length; i++){
				tags[i]=i+100;
				if (namesEnemies[i]!=Tags.getName(tags[i])){
					throw new Exception ("Bad mapping in tags");
				}
			}
			return tags;
		}

		public static int getRandomAbstract(){
			// Next(names.Length) picks a trait tag index for names, which has 7 entries.
			return Eleven.random.Next(names.Length);
		}
		public static int getRandomEnemy(){
			// The offset of 100 turns an index into namesEnemies into an enemy tag.
			return Eleven.random.Next(namesEnemies.Length)+100;
		}
		/// <summary>
		/// Ranges are tested in a fixed order: 100–9999 enemies, 10000s persons, 20000s societies,
		/// 30000s houses, then other non-negative tags as trait names. Negative tags are matched
		/// against the four stat codes.
		/// </summary>
		public static string getName(int tag){
			if (tag>=100&&tag<10000){
				return namesEnemies[tag-100];
			}else 	if (tag>=10000&&tag<20000){
				// Persons are indexed directly by tag-10000, whereas societies and houses below
				// are found by scanning for a matching index.
				return World.staticMap.persons[tag-10000].getFullName();
			}else  	if (tag>=20000&&tag<30000){
				// Scans socialGroups, skipping null slots, for the group whose index equals
				// tag-20000; for example, 20003 finds index 3. If none matches, it falls back to a
				// generic text.
				foreach (SocialGroup sg in World.staticMap.socialGroups){
					if (sg==null){
						continue;
					}
					if (sg.index==tag-20000){
						return sg.getName();
					}
				}
				return "An unknown society";
			}else  	if (tag>=30000&&tag<40000){
				// Houses are matched the same way on tag-30000, prefixed with "House ". A miss
				// returns the same "An unknown society" text as the society branch.
				foreach (House s in World.staticMap.houses){
					if (s==null){
						continue;
					}
					if (s.index==tag-30000){
						return "House "+s.name;
					}
				}
				return "An unknown society";
			}else if (tag >=0){
				return names[tag];
			}else{
				if (tag>-5){
					if (tag==LORE){
						return "Lore";
					}else if (tag==INTRIGUE){
						return "Intrigue";
					}else if (tag==MIGHT){
						return "Might";
					}else if (tag==COMMAND){
						return "Command";
					}
				}
				// Reached for any negative tag other than -4 to -1, and the numeric value is shown
				// in the text.
				return "An unknown tag ("+tag+")";
			}
		}
	}
}
