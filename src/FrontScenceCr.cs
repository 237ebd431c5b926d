// Stands in for the battle simulation's scene front: the chapter whose scene the next battle shows.
public class FrontScenceCr
{
    public static int Chapter;
}
