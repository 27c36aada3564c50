/// <summary>
/// Three values kept together (version, script and description of a database update).
/// </summary>
public sealed class Triple<T1, T2, T3>
{
    private readonly T1 _first;
    private readonly T2 _second;
    private readonly T3 _third;

    public Triple(T1 first, T2 second, T3 third)
    {
        _first = first;
        _second = second;
        _third = third;
    }

    public T1 GetFirst() => _first;

    public T2 GetSecond() => _second;

    public T3 GetThird() => _third;
}
