// Stand-in for the Amazon in-app purchasing plugin's item data (the game only passes the list on).
public class AmazonItem
{
}
