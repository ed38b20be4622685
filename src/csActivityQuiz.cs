using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The quiz screen: header, question and one answer button per answer.
/// </summary>
public class csActivityQuiz : csActivity
{
    public Text _textHeader;
    public Text _textQuestion;
    public Image _imageQuestion;
    public List<Button> _buttonsAnswers = new List<Button>();

    public override string GetName()
    {
        return "activityQuiz";
    }

    public override void UpdateUI(object[] _arguments)
    {
    }

    public void UpdateHeader(int _number, int _count)
    {
        _textHeader.text = _number + "/" + _count;
    }

    public void UpdateQuestion(string _text, Sprite _image)
    {
        _textQuestion.text = _text;
        _imageQuestion.sprite = _image;
    }

    /// <summary>
    /// Shows one button per text, labelled by the Text in its children, and hides the others.
    /// </summary>
    public void UpdateAnswers(List<string> _texts)
    {
        for (int _index = 0; _index < _buttonsAnswers.Count; _index++)
        {
            // The button is shown first, so its label is found among active children.
            _buttonsAnswers[_index].gameObject.SetActive(_index < _texts.Count);

            if (_index < _texts.Count)
            {
                _buttonsAnswers[_index].GetComponentInChildren<Text>().text = _texts[_index];
            }
        }
    }
}
