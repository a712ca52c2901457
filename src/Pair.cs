using System;

[Serializable]
/// <summary>
/// Pair<T1, T2>
/// </summary>
public class Pair<T1, T2>
{
    public T1 first;
    public T2 second;
}
