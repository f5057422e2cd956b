/// <summary>
/// One quiz question and its exact answer.
/// </summary>
public class Quest
{
    public string question;
    public string answer;
}
