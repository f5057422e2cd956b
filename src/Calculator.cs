using ZALVALIX;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Quiz panel. Three answers are checked as exact strings, then it closes after an ad.
/// </summary>
public class Calculator : Singleton<Calculator>
{
    public Text questDisplayText;
    public Text userAnswerText;
    public GameObject root;
    public List<CheckMark> checkMarks;
    public List<Quest> quests;
    int numQuest;

    string _answer;
    public int maxAnswerLength = 5;
    public string answer { get => _answer; set { _answer = value; userAnswerText.text = _answer; } }

    private void Start()
    {
        
    }

    void LoadQuest()
    {
        questDisplayText.text = currentQuest.question;
        answer = string.Empty;
    }

    void RandomQuest()
    {
        currentQuest = quests[Random.Range(0, quests.Count)];
    }

    public void OpenQuest()
    {
        root.SetActive(true);
        RandomQuest();
        LoadQuest();
    }

    private Quest currentQuest;
    bool isCompleted;
    // Sends the number pressed to the userAnswer text parameter
    public void SendNumber(int num)
    {
        if (isCompleted) return;
        if (answer.Length >= maxAnswerLength)
        {
            return;
        }
        // Input stops at maxAnswerLength characters, and the minus sign counts toward that.
        answer += num.ToString();
    }

    // Sends the subtraction command, also checks whether or not the first character has already been pressed
    public void SendSubstractCommand()
    {
        if (isCompleted) return;
        // A minus is allowed only as the first character.
        if (answer.Length != 0)
        {
            return;
        }

        answer += "-";
    }

    // Clears the text of answer
    public void SendClearCommand()
    {
        if (isCompleted) return;
        answer = string.Empty;
    }
    // Submits the answer and marks it as correct or wrong; after three answers the quest closes.
    public void SubmitAnswer()
    {
        if (isCompleted || string.IsNullOrEmpty(answer)) return;
        // Exact string compare, so "05" does not match "5".
        bool isCorrect = answer == currentQuest.answer;
        checkMarks[numQuest].UpdateMark(isCorrect);
        Audio.Play(isCorrect ? AudioList.True : AudioList.False, 1);
        numQuest++;
        // After the third answer the panel closes after 1 s. isCompleted blocks input until then.
        if (numQuest >= 3)
        {
            numQuest = 0;
            isCompleted = true;
            Delegate.Schedule(this, 1, () =>
            {
                FAdsK.ShowAds();
                root.SetActive(false);
                isCompleted = false;
            });
            return;
        }

        OpenQuest();

    }
}
