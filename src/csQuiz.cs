/*
 * Runs one quiz: each chosen answer adds a point to the result slots it lists, and after the last
 * question the slot with the most points picks the result string. StartQuiz zeroes one weight per
 * result value and shows question 0. AnswerCurrentQuestion then goes through csQuestion.Answer to
 * IncreaseResultWeight and NextQuestion. After the last question, CompleteQuiz stores the result
 * in PlayerPrefs under _resultKey, tells csQuizzes and opens the result activity.
 */
using UnityEngine;
using System.Collections.Generic;

public class csQuiz : csComponent
{
	[System.Serializable]
	public class csQuestion
	{
		public Sprite _image = null;
		public csQuiz _controller = null;

		public string _text = string.Empty;
		public List<csAnswer> _answers = new List<csAnswer>();

		public void Answer(int _index)
		{
			// Nothing happens, not even moving on, unless _controller points back at the quiz;
			// indexes outside the weights are ignored, and a repeated index adds a point each
			// time.
			if (_answers != null && _index >= 0 && _index < _answers.Count && _answers[_index] != null && _controller != null)
			{
				if (_answers[_index]._resultsIndexes != null)
				{
					foreach (int resultIndex in _answers[_index]._resultsIndexes)
						_controller.IncreaseResultWeight(resultIndex);
				}

				_controller.NextQuestion();
			}
		}

		public List<string> GetAnswersTexts()
		{
			List<string> texts = new List<string>();

			if (_answers != null)
			{
				foreach (csAnswer answer in _answers)
				{
					// Null answers are skipped, so list positions match _answers indexes only when
					// none is null.
					if (answer != null)
						texts.Add(answer._text);
				}
			}

			return texts;
		}
	};

	[System.Serializable]
	public class csAnswer
	{
		public string _text = string.Empty;
		public List<int> _resultsIndexes = new List<int>();
	};

	private csQuizzes _quizzes = null;
	public string _name = string.Empty;

	public List<csQuestion> _questions = new List<csQuestion>();
	public List<GameObject> _resultObjects = null;
	public string _resultKey = string.Empty;
	public List<string> _resultsValues = new List<string>();

	private int _currentQuestion = 0;
	private List<int> _resultsWeights = new List<int>();

	public csQuizzes _Quizzes
	{
		get { return _quizzes ?? (_quizzes = csClassFetcher<csQuizzes>.GetInstance()); }
	}

	private csGUI _gui = null;
	private csActivityQuiz _activityQuiz = null;
	private csActivityResult _activityResult = null;

	private csGUI _GUI
	{
		get { return _gui ?? (_gui = csClassFetcher<csGUI>.GetInstance()); }
	}

	private csActivityQuiz _ActivityQuiz
	{
		get { return _activityQuiz ?? (_activityQuiz = _GUI ? (_GUI.GetActivityByName("activityQuiz") as csActivityQuiz) : null); }
	}

	private csActivityResult _ActivityResult
	{
		get { return _activityResult ?? (_activityResult = _GUI ? (_GUI.GetActivityByName("activityResult") as csActivityResult) : null); }
	}

	public void StartQuiz()
	{
		if (_resultsValues == null || _resultsWeights == null)
			return;

		_resultsWeights.Clear();

		for (int i = 0; i < _resultsValues.Count; i++)
			_resultsWeights.Add(0);

		ShowQuestion(0);
	}

	public void ShowQuestion(int _index)
	{
		if (_questions != null && _index >= 0 && _index < _questions.Count)
		{
			_currentQuestion = _index;

			if (_ActivityQuiz)
			{
				// The header is one-based: index 0 of five questions shows as 1 of 5.
				_ActivityQuiz.UpdateHeader(_index + 1, _questions.Count);

				if (_questions[_currentQuestion] != null)
				{
					_ActivityQuiz.UpdateQuestion(_questions[_currentQuestion]._text, _questions[_currentQuestion]._image);
					_ActivityQuiz.UpdateAnswers(_questions[_currentQuestion].GetAnswersTexts());
				}
			}
		}
	}

	public void NextQuestion()
	{
		// The last index is Count - 1, so answering the fifth of five questions completes the quiz
		// instead of showing a sixth.
		if (_questions != null && _currentQuestion >= (_questions.Count - 1))
			CompleteQuiz();
		else
			ShowQuestion(_currentQuestion + 1);
	}

	public void CompleteQuiz()
	{
		Debug.Log("Quiz completed. Result value with key " + _resultKey + " is " + CalculateResultValue());

		PlayerPrefs.SetString(_resultKey, CalculateResultValue());
		PlayerPrefs.Save();

		if (_Quizzes)
			_Quizzes.OnQuizCompleted();

		if (_ActivityResult)
			_ActivityResult.SetResultObjects(_resultObjects);

		if (_GUI)
		{
			// All activities are closed before the result one opens, so only it is left open.
			_GUI.CloseAllActivities();
			_GUI.OpenActivity("activityResult");
		}
	}

	public void IncreaseResultWeight(int _index)
	{
		if (_resultsWeights != null && _index >= 0 && _index < _resultsWeights.Count)
			_resultsWeights[_index]++;
	}

	public string CalculateResultValue()
	{
		// Returns null when weights and values differ in count, as they do before StartQuiz has
		// run for a quiz with result values.
		if (_resultsValues == null || _resultsWeights == null || _resultsValues.Count != _resultsWeights.Count || _resultsValues.Count < 1)
			return null;

		int resultWeightIndex = 0;

		// Ties keep the earlier slot because the comparison is strict: weights {2, 3, 3} pick
		// index 1.
		for (int i = 1; i < _resultsWeights.Count; i++)
		{
			if (_resultsWeights[i] > _resultsWeights[resultWeightIndex])
				resultWeightIndex = i;
		}

		return _resultsValues[resultWeightIndex];
	}

	public void AnswerCurrentQuestion(int _answerIndex)
	{
		csQuestion question = GetCurrentQuestion();

		if (question != null)
			question.Answer(_answerIndex);
	}

	public csQuestion GetCurrentQuestion()
	{
		return (_questions != null && _currentQuestion >= 0 && _currentQuestion < _questions.Count) ? _questions[_currentQuestion] : null;
	}
};
