using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Mg_Vampire : Challenge
    {
        public Mg_Vampire(Location loc, Pr_FallenHuman pr_FallenHuman) : base(loc)
        {
        }
            public override int[] buildNegativeTags()
        {
            throw new NotImplementedException();
        }
        public override int[] buildPositiveTags()
        {
            throw new NotImplementedException();
        }
        public override void complete(UA u)
        {
            throw new NotImplementedException();
        }
        public override challengeStat getChallengeType()
        {
            throw new NotImplementedException();
        }
        public override double getComplexity()
        {
            throw new NotImplementedException();
        }
        public override double getMenace()
        {
            throw new NotImplementedException();
        }
        public override string getName()
        {
            throw new NotImplementedException();
        }
        public override double getProfile()
        {
            throw new NotImplementedException();
        }
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            throw new NotImplementedException();
        }
        public override Sprite getSprite()
        {
            throw new NotImplementedException();
        }
        public override int isGoodTernary()
        {
            throw new NotImplementedException();
        }
        public override bool valid()
        {
            throw new NotImplementedException();
        }
        public override bool validFor(UA ua)
        {
            throw new NotImplementedException();
        }
    }
}
