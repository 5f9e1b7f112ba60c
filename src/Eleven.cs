using System;
using System.Collections.Generic;
using UnityEngine;

public static class Eleven
{
    public static System.Random random;
    public static int[] splice(int[] tar, int[] coo)
    {
        throw new NotImplementedException();
    }
    public static string toMaxLen(double d, int n)
    {
        throw new NotImplementedException();
    }
    public static string removeParenthesis(string text)
    {
        throw new NotImplementedException();
    }
    public static System.Random unseededRandom;
}
