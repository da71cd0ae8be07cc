/// <summary>
/// An empty public class with no members, fields or behavior.
/// </summary>
public class Class1
{
}
