/*
 * Builds a family popup for one person: populate fills the header text, lists relatives under
 * section dividers in a scrolling list, then calls addTree to draw a layered family tree. addTree
 * sorts relatives into pBox groups, each tagged with a height (generation relative to the person,
 * positive upwards) and a dist. expandUpwards and expandDownwards then recurse through parent and
 * child relations to add further generations, sharing one done set so no person is placed twice.
 * The boxes are filtered by title, sized from their pNode widths and laid out row by row, first as
 * box frames and then as portraits. recentreOn replaces this popup with a family view of another
 * person.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UI = UnityEngine.UI;
using ED = UnityEngine.EventSystems;


namespace Assets.Code
{
	public class PopupFamilyView : MonoBehaviour
	{
		public UI.Text title;
		public UI.Text flavour;
		public UI.Text desc;
		public UI.Text restriction;
		public UI.Button bDismiss;
		public UIMaster ui;
		/// <summary>
		/// Parent for the divider and person rows that populate creates.
		/// </summary>
		public RectTransform content;
		public GameObject boxImg;
		public UI.Image img;

		/// <summary>
		/// Parent for the tree's box frames and portraits; half of its rect width is the horizontal
		/// centre that addTree lays every row around.
		/// </summary>
		public RectTransform contentTree;
		/// <summary>
		/// addTree sets this to 0.5 after layout so the tree opens scrolled to its middle.
		/// </summary>
		public UI.Scrollbar hBar;

		public void Update()
		{
			var pointer = new ED.PointerEventData(ED.EventSystem.current) { pointerId = -1 };
			pointer.position = Input.mousePosition;

			var raycastResults = new List<ED.RaycastResult>();
			ED.EventSystem.current.RaycastAll(pointer, raycastResults);
		
			UAE_Abstraction ah = null;
			foreach (ED.RaycastResult rr in raycastResults)
			{
				if (rr.gameObject.GetComponentInParent<UIE_AgentSelect>() != null)
					ah = rr.gameObject.GetComponentInParent<UIE_AgentSelect>().abstraction;
			}
		}
			
		public void dismiss()
		{
			// Closing is done only by handing this object to ui.removeBlocker.
			ui.removeBlocker(gameObject);
		}
		public void recentreOn(Person p)
		{
			// The new family view is added as a blocker before this one is removed, so this popup
			// is replaced rather than just closed.
			ui.addBlocker(ui.world.prefabStore.getFamilyView(p).gameObject);
			ui.removeBlocker(gameObject);
		}

		/// <summary>
		/// Each of the five sections gets a divider even when it has no entries, and core.relations
		/// is scanned once per section. Entries within a section follow the order of the relations,
		/// and each rel.them is looked up in core.map.persons.
		/// </summary>
		public void populate(Person core)
		{
			title.text = core.getName();
			// The curse description of the house follows after a blank line.
			desc.text = core.getName() + " is a member of House " + core.house.name + ", of age " + core.age + " years, and belongs to the Society known as " + core.society.getName() + "\n\n" + core.house.getCurseDesc();


			GameObject ge = MonoBehaviour.Instantiate(ui.world.prefabStore.uieDivider, content);
			ge.GetComponent<UIE_Divider>().setTo(ui.world, "Parents");
            foreach (RelObj rel in core.relations.Values)
            {
                if(rel.relation == RelObj.relType.PARENT)
                {
                    ge = MonoBehaviour.Instantiate(ui.world.prefabStore.uiePersonView, content);
                    ge.GetComponent<UIE_PersonFromFamily>().setTo(ui.world, this, core.map.persons[rel.them]);
                }
            }

            ge = MonoBehaviour.Instantiate(ui.world.prefabStore.uieDivider, content);
            ge.GetComponent<UIE_Divider>().setTo(ui.world, "Spouse");
            foreach (RelObj rel in core.relations.Values)
            {
                if (rel.relation == RelObj.relType.SPOUSE)
                {
                    ge = MonoBehaviour.Instantiate(ui.world.prefabStore.uiePersonView, content);
                    ge.GetComponent<UIE_PersonFromFamily>().setTo(ui.world, this, core.map.persons[rel.them]);
                }
            }

            ge = MonoBehaviour.Instantiate(ui.world.prefabStore.uieDivider, content);
            ge.GetComponent<UIE_Divider>().setTo(ui.world, "Siblings");
            foreach (RelObj rel in core.relations.Values)
            {
                if (rel.relation == RelObj.relType.SIBLING)
                {
                    ge = MonoBehaviour.Instantiate(ui.world.prefabStore.uiePersonView, content);
                    ge.GetComponent<UIE_PersonFromFamily>().setTo(ui.world, this, core.map.persons[rel.them]);
                }
            }

            ge = MonoBehaviour.Instantiate(ui.world.prefabStore.uieDivider, content);
            ge.GetComponent<UIE_Divider>().setTo(ui.world, "Children");
            foreach (RelObj rel in core.relations.Values)
            {
                if (rel.relation == RelObj.relType.CHILD)
                {
                    ge = MonoBehaviour.Instantiate(ui.world.prefabStore.uiePersonView, content);
                    ge.GetComponent<UIE_PersonFromFamily>().setTo(ui.world, this, core.map.persons[rel.them]);
                }
            }

            ge = MonoBehaviour.Instantiate(ui.world.prefabStore.uieDivider, content);
            ge.GetComponent<UIE_Divider>().setTo(ui.world, "Other Family");
            foreach (RelObj rel in core.relations.Values)
            {
                if (rel.relation == RelObj.relType.OTHER_RELATIVE)
                {
                    ge = MonoBehaviour.Instantiate(ui.world.prefabStore.uiePersonView, content);
                    ge.GetComponent<UIE_PersonFromFamily>().setTo(ui.world, this, core.map.persons[rel.them]);
                }
            }

            // The tree is built after the list, from the same person.
            addTree(core);
		}


        /// <summary>
        /// One person slot in the tree, optionally drawn with a spouse beside it.
        /// </summary>
        public class pNode
        {
            public Person p;
            public Person spouse;

            public pNode(Person person)
            {
                p = person;
            }

            /// <summary>
            /// 100 px alone, 180 px with a spouse, so a couple takes almost two slots.
            /// </summary>
            public float getSize() // in px
            {
                if (spouse == null)
                    return 100;
                return 180;
            }
        }
        /// <summary>
        /// A titled group of pNodes drawn as one framed segment of a row; height picks the row, and
        /// dist with height picks the title of boxes made by the expand methods.
        /// </summary>
        public class pBox
        {
            public List<pBox> subs = new();
            public pBox parent;
            public int height; // negative going downwards from 0
            public List<pNode> nodes = new(); // a list of people sitting in a pBox
            public string title = "";
            /// <summary>
            /// Recursion depth from the core person; stays 0 for the boxes built directly in
            /// addTree.
            /// </summary>
            public int dist = 0;

            /// <summary>
            /// Example: one node with a spouse and one without gives 180 + 100 + 50 = 330 px; an
            /// empty box gives 0.
            /// </summary>
            public float getSize() // in px
            {
                float f = 0;
                foreach (var node in nodes)
                    f += node.getSize();
                if (f > 0)
                    f+= 50;//extra spacing if this box isn't empty 
                return f;
            }
        }

        /// <summary>
        /// Builds the boxes for the core person's own generation, parents and children, recurses
        /// outward for more generations, drops untitled boxes and places frames and portraits on
        /// contentTree.
        /// </summary>
        public void addTree(Person p)
        {
            pNode root = new pNode(p);
            // Height stays 0, so this box shares the core person's row with both step-sibling
            // boxes.
            pBox self = new pBox();// siblings and us
            self.title = "Siblings and Self";
            root.spouse = p.getSpouse();

            // parents
            pBox parents = new pBox();
            parents.title = "Parents";
            // Parents start without a spouse; expandUpwards fills it when it expands each parent.
            foreach (RelObj r in p.relations.Values)
            {
                if(r.relation == RelObj.relType.PARENT)
                {
                    pNode pnode = new pNode(p.map.persons[r.them]);
                    parents.nodes.Add(pnode);
                }
            }

            // children
            pBox children = new pBox();
            children.title = "Children";
			// Each child carries its own spouse so couples are drawn together.
			foreach (RelObj r in p.relations.Values)
			{
				if (r.relation == RelObj.relType.CHILD)
				{
					pNode pnode = new pNode(p.map.persons[r.them]);
                    pnode.spouse = p.map.persons[r.them].getSpouse();
					children.nodes.Add(pnode);
				}
			}

            // Children of the first parent who are not also children of the second parent end up
            // here.
            pBox snibs = new pBox();
            snibs.title = "Step-Siblings";
			if (parents.nodes.Count > 0)
            {
				foreach (RelObj r in parents.nodes[0].p.relations.Values)
				{
					if (r.relation == RelObj.relType.CHILD)
					{
						// The core person is skipped here and inserted into self later.
						if (r.them == p.index)
							continue;

						// With two parents, a child of both is a full sibling and goes into self,
						// otherwise into snibs; with only one parent, every child counts as a
						// sibling in self.
						if (parents.nodes.Count == 2) // determine if is a half sibling
						{
							var himSpouse = parents.nodes[1].p.getRelation(r.them);
							if (himSpouse != null &&
                                himSpouse.relation == RelObj.relType.CHILD)
                            {
                                pNode pnode = new pNode(p.map.persons[r.them]);
                                pnode.spouse = p.map.persons[r.them].getSpouse();
                                self.nodes.Add(pnode);
                            }
                            else
                            {
                                pNode pnode = new pNode(p.map.persons[r.them]);
                                pnode.spouse = p.map.persons[r.them].getSpouse();
                                snibs.nodes.Add(pnode);
                            }
						}
						else
						{
							// default half siblings
							pNode pnode = new pNode(p.map.persons[r.them]);
							pnode.spouse = p.map.persons[r.them].getSpouse();
							self.nodes.Add(pnode);
						}
					}
				}
            }

			// Children of the second parent only; those shared with the first parent were already
			// placed by the loop above, so that branch does nothing.
			pBox snibs2 = new pBox();
			snibs2.title = "Step-Siblings";
			if (parents.nodes.Count > 1)
			{
				foreach (RelObj r in parents.nodes[1].p.relations.Values)
				{
					if (r.relation == RelObj.relType.CHILD)
					{
						if (r.them == p.index)
							continue;

						if (parents.nodes.Count == 2) // determine if is a half sibling
						{
							var himSpouse = parents.nodes[0].p.getRelation(r.them);
							if (himSpouse != null &&
								himSpouse.relation == RelObj.relType.CHILD)
							{ }
							else
							{
								pNode pnode = new pNode(p.map.persons[r.them]);
								pnode.spouse = p.map.persons[r.them].getSpouse();
								snibs2.nodes.Add(pnode);
							}
						}
						else
						{
							// default half siblings
							pNode pnode = new pNode(p.map.persons[r.them]);
							pnode.spouse = p.map.persons[r.them].getSpouse();
							self.nodes.Add(pnode);
						}
					}
				}
			}

            // show my siblings
			self.nodes.Insert(self.nodes.Count / 2, root);

			// add all together
			List<pBox> allBoxes = new List<pBox>();
			// Every person given a slot so far; the expand methods skip anyone in it, which stops
			// people from showing up in two boxes and bounds the recursion.
			HashSet<Person> done = new HashSet<Person>();

            // self.nodes now holds the core person at index Count/2, so for example four siblings
            // sit two on each side of them.
            allBoxes.Add(self);
            foreach (var x in self.nodes) done.Add(x.p);

            allBoxes.Add(snibs);
            foreach (var x in snibs.nodes) done.Add(x.p);

            allBoxes.Add(snibs2);
			foreach (var x in snibs2.nodes) done.Add(x.p);

            // Parents sit one row above the core person's row and children one row below.
            parents.height = 1;
			allBoxes.Add(parents);
            foreach (var x in parents.nodes) done.Add(x.p);


            children.height = -1;
            allBoxes.Add(children);
			foreach (var x in children.nodes) done.Add(x.p);


			// Expanding the parents at height 2, dist 2 gives the grandparents' box. Expanding the
			// grandparents downward gives height 1, dist 3, which is where aunts and uncles come
			// from.
			foreach (var x in parents.nodes)
                expandUpwards(x, allBoxes, 2, done, 2);

			// Expanding the children at height -2, dist 2 gives the grandchildren.
			foreach (var x in children.nodes)
				expandDownwards(x, allBoxes, -2, done, 2);

            // Rows sit 175 px apart from y: height 0 is at -700, height 1 at -525 and height -1 at
            // -875.
            float x0 = contentTree.rect.width / 2;
            float y = -700;

            // remove all boxes that have no people in or no title
            List<pBox> newAllBoxes = new List<pBox>();
            // Empty boxes are dropped. Untitled boxes are kept only as Grandparents (dist 2,
            // height 2), Grandchildren (dist 2, height -2) or Aunts & Uncles (dist 3, height 1),
            // so for example great-grandparents at dist 3, height 3 are dropped.
            foreach(var box in allBoxes)
            {
                if(box.nodes.Count == 0)
                {
                    newAllBoxes.Add(box);
                }
                else
                {
                    if (box.dist == 2 && box.height == 2)
                        box.title = "Grandparents";
					else
					if (box.dist == 2 && box.height == -2)
						box.title = "Grandchildren";
					else
					if (box.dist == 3 && box.height == 1)
						box.title = "Aunts & Uncles";
					else
                    // others
					if (box.title == "")
						newAllBoxes.Add(box);
				}
            }

            // Removal happens after the scan so allBoxes is not changed while it is being
            // iterated.
            foreach (var box in newAllBoxes)
                allBoxes.Remove(box);

            // count out how many layers we have
            int min = 0;
            // min and max start at 0, so the row range always includes the core person's row.
            int max = 0;
            float widestSize = 0;
            foreach (var box in allBoxes)
            {
                if (box.height > max)
                    max = box.height;
                if (box.height < min)
                    min = box.height;

                // Widest single box over all kept boxes.
                widestSize = Math.Max(widestSize, box.getSize());
            }

            // Indexed by height - min; for heights -2 to 2 there are 5 entries, with height -2 at
            // index 0.
            float[] layerSizes = new float[max - min + 1];

            for (int i = min; i < max + 1; i++)
            {
                foreach (var box in allBoxes)
                {
                    if (box.height != i)
                        continue;
                    layerSizes[i-min] += box.getSize();
                }
            }

            float scale = 300/widestSize;
            if (scale < 1f)
                scale = 1;

            // collect people and boxes together
            for (int i = min; i < max + 1; i++)
            {
                // Each row starts half its total width left of x0 so it is centred; a 430 px row
                // starts at x0 - 215.
                float x = x0 - (layerSizes[i-min]/2);

                foreach (pBox box in allBoxes)
                {
                    if (box.height != i)
                        continue;
                    // put in box img
					GameObject ge1 = MonoBehaviour.Instantiate(ui.world.prefabStore.uieFamilyBox, contentTree);
					UIE_FamilyBox famBox = ge1.GetComponent<UIE_FamilyBox>();
					// The frame is centred over its box's span, shifted left by 75 px, and
					// stretched to box.getSize() - 50, which is the sum of its node widths.
					famBox.transform.localPosition = new Vector3(x + box.getSize()/2 - 75, 175 * box.height + y);
                    famBox.image.gameObject.transform.localScale = new Vector3(box.getSize() - 50, 100, 1);
                    famBox.title.text = box.title;

					// go along setting everyone else
					foreach (pNode node in box.nodes)
                    {
                        // x moves past each node and then the 50 px padding, matching getSize, so
                        // the next box starts where this one ends.
                        x += node.getSize();
                    }

                    x += 50;
                }
            }
		
			// A second pass repeats the same x walk so portraits land on the frames placed above.
			// Because the frames were created first, they come earlier among contentTree's
			// children and draw beneath the portraits.
			for (int i = min; i < max + 1; i++)
			{
				float x = x0 - (layerSizes[i - min] / 2);

				foreach (pBox box in allBoxes)
				{
					if (box.height != i)
						continue;

					// go along setting everyone
					foreach (pNode node in box.nodes)
					{
						GameObject ge1 = MonoBehaviour.Instantiate(ui.world.prefabStore.uieFamilyPortrait, contentTree);
						UIE_FamilyPortrait famPortrait = ge1.GetComponent<UIE_FamilyPortrait>();
						famPortrait.setTo(ui.world, node.p, this);
						// The spouse can be null for a single person.
						famPortrait.addSpouse(node.spouse);
						ge1.transform.localPosition = new Vector3(x, 175 * box.height + y);
						World.log("Family: Ancestor " + node.p.getName() + " " + x);
						x += node.getSize();
					}

					x += 50;
				}
			}

			hBar.value = 0.5f;
        }

        /// <summary>
        /// Adds a box of the not-yet-placed parents of child one row up, then expands each new
        /// parent both upward and downward with dist + 1. Stops once height passes 4.
        /// </summary>
        public void expandUpwards(pNode child, List<pBox> allBoxes, int height, HashSet<Person> done, int dist)
        {
            if (height > 4)
                return;
            Person p = child.p;
            pNode node = child;
            // Sets the spouse on the node being expanded, so parents and children from addTree get
            // theirs here.
            node.spouse = node.p.getSpouse();

            pBox box = new pBox();
            box.dist = dist;
            box.height = height;

			foreach (RelObj r in p.relations.Values)
			{
				// Skipping people in done keeps the core person's own family from reappearing in
				// higher boxes.
				if (done.Contains(p.map.persons[r.them]))
					continue;

				if (r.relation == RelObj.relType.PARENT)
				{
					pNode pnode = new pNode(p.map.persons[r.them]);
					box.nodes.Add(pnode);
				}
			}

			// Only non-empty boxes reach the layout.
			if (box.nodes.Count > 0)
            	allBoxes.Add(box);

            if(box.nodes.Count != 0)
            {
				foreach (var node2 in box.nodes)
				{
					// A recursive call for an earlier node in this loop may already have placed
					// this person; it is then not expanded again.
					if (done.Contains(node2.p))
						continue;

					done.Add(node2.p);
					expandUpwards(node2, allBoxes, height + 1, done, dist+1);
                    expandDownwards(node2, allBoxes, height - 1, done, dist+1);
                }
			}
        }

        /// <summary>
        /// Mirror of expandUpwards: collects the not-yet-placed children of child one row down and
        /// recurses both ways, stopping below height -4.
        /// </summary>
        public void expandDownwards(pNode child, List<pBox> allBoxes, int height, HashSet<Person> done, int dist)
        {
            if (height < -4)
                return;
            Person p = child.p;
            pNode node = child;
            node.spouse = node.p.getSpouse();

            pBox box = new pBox();
            box.dist = dist;
            box.height = height;

            foreach (RelObj r in p.relations.Values)
            {
                if (done.Contains(p.map.persons[r.them]))
                    continue;

                if (r.relation == RelObj.relType.CHILD)
                {
                    pNode pnode = new pNode(p.map.persons[r.them]);
                    box.nodes.Add(pnode);
                }
            }

            if (box.nodes.Count > 0)
                allBoxes.Add(box);

            if(box.nodes.Count != 0)
            {
                foreach (var node2 in box.nodes)
                {
                    // As in expandUpwards, a person reached by an earlier recursive call is not
                    // expanded twice.
                    if (done.Contains(node2.p))
                        continue;
                    done.Add(node2.p);
                    expandUpwards(node2, allBoxes, height + 1, done, dist + 1);
                    expandDownwards(node2, allBoxes, height - 1, done, dist + 1);
                }
            }
        }
	}
}
