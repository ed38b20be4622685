/*
 * Looks up quizzes by name and tracks the one running and the last completed one;
 * csQuiz.CompleteQuiz calls OnQuizCompleted, which moves the running quiz into the last slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class csQuizzes : csComponent
{
	public List<csQuiz> _quizzes = new List<csQuiz>();

	private csQuiz _currentQuiz = null;
	private csQuiz _lastQuiz = null;

	private csQuiz GetQuiz(int _index)
	{
		return (_quizzes != null && _index >= 0 && _index < _quizzes.Count) ? _quizzes[_index] : null;
	}

	private csQuiz GetQuizByName(string _name)
	{
		if (_quizzes != null)
		{
			foreach (csQuiz quiz in _quizzes)
			{
				if (quiz != null && quiz._name.Equals(_name))
					return quiz;
			}
		}

		return null;
	}

	public csQuiz _LastQuiz
	{
		// Gives the running quiz while one is active, otherwise the last completed one.
		get { return _currentQuiz ?? _lastQuiz; }
	}

	public void StartQuiz(string _name)
	{
		csQuiz quiz = GetQuizByName(_name);

		// An unknown name leaves any running quiz as current.
		if (quiz)
		{
			_currentQuiz = quiz;
			_currentQuiz.StartQuiz();
		}
	}

	public void CompleteQuiz()
	{
		if (_currentQuiz)
			_currentQuiz.CompleteQuiz();
	}

	public void OnQuizCompleted()
	{
		_lastQuiz = _currentQuiz;
		_currentQuiz = null;
	}

	public void AnswerCurrentQuestion(int _index)
	{
		if (_currentQuiz)
		{
			_currentQuiz.AnswerCurrentQuestion(_index);
		}
	}
};
