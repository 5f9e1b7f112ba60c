using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class EventParser
    {
        public class Token
        {
            public enum Type { PLUS, MINUS, EQUALS, NEQUALS, LESS, GREATER, MODULO, AND, OR, NOT, NUMBER, BOOLEAN, LOCATION_FIELD, PERSON_FIELD, UNIT_FIELD, WORLD_FIELD, VARIABLE }
            public string value;
            public EventParser.Token.Type type;
        }
        public class SyntaxNode
        {
            public EventParser.Token token;
        }
        public class BinaryNode : EventParser.SyntaxNode
        {
            public EventParser.SyntaxNode lhs;
            public EventParser.SyntaxNode rhs;
        }
        public class UnaryNode : EventParser.SyntaxNode
        {
            public EventParser.SyntaxNode child;
        }
    }
}
