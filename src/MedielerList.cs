/*
 * Extends List<T> with a wrapping cursor: MoveNext and MovePrevious shift the index by one and
 * CalculaIndex folds it back, so stepping past either end lands on the other.
 */
using System.Collections.Generic;
using UnityEngine;

public class MedielerList<T> : List<T>
{
    private int _currentIndex = -1;


    public T MoveNext()
    {
        _currentIndex++;
        CalculaIndex();
        return this[_currentIndex];        
    }

    public T MovePrevious()
    {
        _currentIndex--;
        CalculaIndex();
        return this[_currentIndex];
    }

    public void CalculaIndex()
    {
        if (Count == 0)
        {
            _currentIndex = -1;
        }
        else if (_currentIndex > Count - 1) //Queden una posicio lliure i toca posar a la posicio 0
        {
            _currentIndex = 0;
        }
        else if (_currentIndex < 0)
        {
            _currentIndex = Count - 1;
        }
    }

    /// <summary>
    /// On an empty list the index is -1, so Current throws ArgumentOutOfRangeException; check Count
    /// first.
    /// </summary>
    public T Current()
    {
        return this[_currentIndex];
    }
}
