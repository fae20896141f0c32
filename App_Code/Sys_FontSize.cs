/// <summary>
/// Font size setting of the format pages; they create one, and nothing reads a member.
/// </summary>
public class Sys_FontSize
{
}
