public enum UIType
{
    Normal,
    Panel
}
