/*
 * Turns condition text into a syntax tree in two passes: tokenise splits the text into typed
 * tokens, then a recursive-descent parser builds nodes from them. The parser has one method per
 * binding level, and each method calls the next tighter level for its operands, ending at
 * parseUnary for operands and parentheses. All of these methods share the tokens list and the pos
 * cursor of a single parser instance. parse creates a new instance for every call, so no state
 * carries over between conditions.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    /// <summary>
    /// Turns a condition such as "unit.menace > 20 && !location.is_coastal" into the tree that
    /// EventRuntime walks. Fields are written with their kind ("world.", "person.", "unit.",
    /// "location."), any other name is an event variable. Binding, loosest first: ||, &&, == !=,
    /// &lt; &gt;, + -, %, then unary ! and -, and parentheses. A syntax error throws.
    /// </summary>
    public class EventParser
    {
        /// <summary>
        /// For field tokens, value holds only the name after the dot, and the kind is carried by
        /// the type. For every other token, value is the text as written.
        /// </summary>
        public class Token
        {
            public enum Type { PLUS, MINUS, EQUALS, NEQUALS, LESS, GREATER, MODULO, AND, OR, NOT, NUMBER, BOOLEAN, LOCATION_FIELD, PERSON_FIELD, UNIT_FIELD, WORLD_FIELD, VARIABLE, LPAREN, RPAREN }
            public string value;
            public EventParser.Token.Type type;

            public Token(EventParser.Token.Type type, string value)
            {
                this.type = type;
                this.value = value;
            }

            public override string ToString()
            {
                return type + " " + value;
            }
        }
        /// <summary>
        /// A plain SyntaxNode is a leaf, and its token is the operand. Binary and unary nodes use
        /// the token as their operator.
        /// </summary>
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

        private List<Token> tokens;
        private int pos;

        /// <summary>
        /// After the top level returns, any leftover token is an error. For example, "a b" parses
        /// "a", then throws on "b". Empty text throws "condition ends too early" from parseUnary.
        /// </summary>
        public static SyntaxNode parse(string text)
        {
            EventParser parser = new EventParser();
            parser.tokens = tokenise(text);
            SyntaxNode root = parser.parseOr();
            if (parser.pos < parser.tokens.Count)
            {
                throw new Exception("unexpected " + parser.tokens[parser.pos].value + " in condition: " + text);
            }
            return root;
        }

        private static List<Token> tokenise(string text)
        {
            List<Token> list = new List<Token>();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                // The two-character operators are checked before the single characters, so "!="
                // becomes one token rather than "!" followed by something else. A lone "=" falls
                // through and throws as an unexpected character.
                string two = i + 1 < text.Length ? text.Substring(i, 2) : "";
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (two == "&&" || two == "||" || two == "==" || two == "!=")
                {
                    Token.Type t = two == "&&" ? Token.Type.AND : two == "||" ? Token.Type.OR : two == "==" ? Token.Type.EQUALS : Token.Type.NEQUALS;
                    list.Add(new Token(t, two));
                    i += 2;
                }
                else if ("+-%<>!()".IndexOf(c) != -1)
                {
                    // This array lines up position for position with the string "+-%<>!()", so the
                    // two must be changed together.
                    Token.Type[] kinds = { Token.Type.PLUS, Token.Type.MINUS, Token.Type.MODULO, Token.Type.LESS, Token.Type.GREATER, Token.Type.NOT, Token.Type.LPAREN, Token.Type.RPAREN };
                    list.Add(new Token(kinds["+-%<>!()".IndexOf(c)], c.ToString()));
                    i++;
                }
                else if (char.IsDigit(c))
                {
                    int start = i;
                    // A number has to start with a digit, so ".5" throws on the '.'. It may hold
                    // at most one dot, so "1.2.3" throws. A minus sign is never part of a number:
                    // "-3" is unary minus applied to 3.
                    while (i < text.Length && (char.IsDigit(text[i]) || text[i] == '.'))
                    {
                        i++;
                    }
                    string number = text.Substring(start, i - start);
                    if (number.IndexOf('.') != number.LastIndexOf('.'))
                    {
                        throw new Exception("bad number " + number);
                    }
                    list.Add(new Token(Token.Type.NUMBER, number));
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    int start = i;
                    // Dots are taken into the word, so "unit.menace" is read as a single word that
                    // word() then splits.
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '.'))
                    {
                        i++;
                    }
                    list.Add(word(text.Substring(start, i - start)));
                }
                else
                {
                    throw new Exception("unexpected character '" + c + "' in condition: " + text);
                }
            }
            return list;
        }

        private static Token word(string w)
        {
            // The check for true and false ignores case, and the token keeps the spelling as
            // written.
            if (w.ToLower() == "true" || w.ToLower() == "false")
            {
                return new Token(Token.Type.BOOLEAN, w);
            }
            int dot = w.IndexOf('.');
            if (dot == -1)
            {
                return new Token(Token.Type.VARIABLE, w);
            }
            string kind = w.Substring(0, dot);
            string name = w.Substring(dot + 1);
            // Exactly one dot is allowed, with a name after it: "unit." and "unit.a.b" both throw.
            if (name.Length == 0 || name.IndexOf('.') != -1)
            {
                throw new Exception("bad field name " + w);
            }
            if (kind == "world") return new Token(Token.Type.WORLD_FIELD, name);
            if (kind == "person") return new Token(Token.Type.PERSON_FIELD, name);
            if (kind == "unit") return new Token(Token.Type.UNIT_FIELD, name);
            if (kind == "location") return new Token(Token.Type.LOCATION_FIELD, name);
            throw new Exception("unknown field kind " + kind + " in " + w);
        }

        private Token peek()
        {
            // Returns null past the end, so at() is false there and parseUnary reports that the
            // condition ended early.
            return pos < tokens.Count ? tokens[pos] : null;
        }

        private bool at(Token.Type kind)
        {
            Token t = peek();
            return t != null && t.type == kind;
        }

        private SyntaxNode binary(SyntaxNode lhs, SyntaxNode rhs, Token op)
        {
            BinaryNode node = new BinaryNode();
            node.token = op;
            node.lhs = lhs;
            node.rhs = rhs;
            return node;
        }

        /// <summary>
        /// Each level loops instead of recursing on its right side, which makes chains associate to
        /// the left. For example, "a - b - c" becomes (a - b) - c, and "a &lt; b &lt; c" becomes (a
        /// &lt; b) &lt; c.
        /// </summary>
        private SyntaxNode parseOr()
        {
            SyntaxNode n = parseAnd();
            while (at(Token.Type.OR))
            {
                Token op = tokens[pos++];
                n = binary(n, parseAnd(), op);
            }
            return n;
        }

        private SyntaxNode parseAnd()
        {
            SyntaxNode n = parseEquality();
            while (at(Token.Type.AND))
            {
                Token op = tokens[pos++];
                n = binary(n, parseEquality(), op);
            }
            return n;
        }

        private SyntaxNode parseEquality()
        {
            SyntaxNode n = parseRelation();
            while (at(Token.Type.EQUALS) || at(Token.Type.NEQUALS))
            {
                Token op = tokens[pos++];
                n = binary(n, parseRelation(), op);
            }
            return n;
        }

        private SyntaxNode parseRelation()
        {
            SyntaxNode n = parseSum();
            while (at(Token.Type.LESS) || at(Token.Type.GREATER))
            {
                Token op = tokens[pos++];
                n = binary(n, parseSum(), op);
            }
            return n;
        }

        private SyntaxNode parseSum()
        {
            SyntaxNode n = parseModulo();
            while (at(Token.Type.PLUS) || at(Token.Type.MINUS))
            {
                Token op = tokens[pos++];
                n = binary(n, parseModulo(), op);
            }
            return n;
        }

        private SyntaxNode parseModulo()
        {
            SyntaxNode n = parseUnary();
            while (at(Token.Type.MODULO))
            {
                Token op = tokens[pos++];
                n = binary(n, parseUnary(), op);
            }
            return n;
        }

        /// <summary>
        /// The token is consumed before its kind is checked. Unary operators call parseUnary again,
        /// so "!!x" and "--3" nest, and "-a % b" reads as (-a) % b. Parentheses build no node of
        /// their own; they return the inner tree and require a closing ")".
        /// </summary>
        private SyntaxNode parseUnary()
        {
            Token t = peek();
            if (t == null)
            {
                throw new Exception("condition ends too early");
            }
            pos++;
            if (t.type == Token.Type.NOT || t.type == Token.Type.MINUS)
            {
                UnaryNode u = new UnaryNode();
                u.token = t;
                u.child = parseUnary();
                return u;
            }
            if (t.type == Token.Type.LPAREN)
            {
                SyntaxNode inner = parseOr();
                if (!at(Token.Type.RPAREN))
                {
                    throw new Exception("missing )");
                }
                pos++;
                return inner;
            }
            if (t.type == Token.Type.NUMBER || t.type == Token.Type.BOOLEAN || t.type == Token.Type.VARIABLE || t.type == Token.Type.WORLD_FIELD
                || t.type == Token.Type.PERSON_FIELD || t.type == Token.Type.UNIT_FIELD || t.type == Token.Type.LOCATION_FIELD)
            {
                SyntaxNode leaf = new SyntaxNode();
                leaf.token = t;
                return leaf;
            }
            // Reached when an operator or ")" sits where an operand should be, as in "a + )" or "a
            // && || b".
            throw new Exception("unexpected " + t.value);
        }
    }
}
