using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's shared helpers. random is the game's one source of randomness: a new map reseeds it
/// from its seed, so a game replays the same. unseededRandom is for draws that must not disturb
/// that sequence.
/// </summary>
public static class Eleven
{
    public static System.Random random = new System.Random();
    public static System.Random unseededRandom = new System.Random();

    /// <summary>
    /// Both arrays joined, tar's entries first.
    /// </summary>
    public static int[] splice(int[] tar, int[] coo)
    {
        int[] reply = new int[tar.Length + coo.Length];
        tar.CopyTo(reply, 0);
        coo.CopyTo(reply, tar.Length);
        return reply;
    }

    /// <summary>
    /// The number as text, cut to at most n characters.
    /// </summary>
    public static string toMaxLen(double d, int n)
    {
        string s = d.ToString();
        if (s.Length > n)
        {
            s = s.Substring(0, n);
        }
        return s;
    }

    /// <summary>
    /// The text without any parenthesised parts, trimmed: "Curse (Greater)" gives "Curse".
    /// </summary>
    public static string removeParenthesis(string text)
    {
        string reply = "";
        int depth = 0;
        foreach (char c in text)
        {
            if (c == '(')
            {
                depth++;
            }
            else if (c == ')')
            {
                if (depth > 0)
                {
                    depth--;
                }
            }
            else if (depth == 0)
            {
                reply += c;
            }
        }
        return reply.Trim();
    }
}
