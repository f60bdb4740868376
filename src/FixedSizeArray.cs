using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Array of fixed size. The indexing starts from 0.
/// </summary>
/// <typeparam name="T">Element type.</typeparam>
public class FixedSizeArray<T>
{
    /// <summary>
    /// Slots at or beyond m_iCount are kept at the default value by the removals that clear, but
    /// not by the NoDefault variants.
    /// </summary>
    private T[] m_contents;
    private int m_iCount;
    private bool m_canBeResized;

    /// <summary>
    /// Initialize array with the given size.
    /// 
    /// If can be resized by set to true will remove all fixed size benefits
    /// </summary>
    /// <param name="size">size of the array</param>
    public FixedSizeArray(int size, bool canBeResized = false)
    {
        m_canBeResized = canBeResized;
        m_contents = new T[size];
        m_iCount = 0;
    }

    /// <summary>
    /// Adding an element to the array. Doubles the size if it's inadequate.
    /// </summary>
    /// <param name="objectToAdd">object to add</param>
    public void Add(T objectToAdd)
    {
        if (m_iCount < m_contents.Length)
        {
            m_contents[m_iCount] = objectToAdd;
            m_iCount++;
        }
        else if(m_canBeResized)
        {
            // Capacity doubles, for example 4 becomes 8, so repeated adds cost amortized constant
            // time.
            ResizeContainer(m_contents.Length == 0 ? 1 : m_contents.Length * 2);
            m_contents[m_iCount] = objectToAdd;
            m_iCount++;
        }
    }

    private void ResizeContainer(int newSize)
    {
        var temporary = new T[newSize];
        Array.Copy(m_contents, temporary, m_contents.Length);
        m_contents = temporary;
    }

    /// <summary>
    /// Sets the "index" position of the array with the object "objectToSet".
    /// </summary>
    /// <param name="index"></param>
    /// <param name="objectToSet"></param>
    public void Set(int index, T objectToSet)
    {
        if (index < m_iCount)
        {
            m_contents[index] = objectToSet;
        }
    }

    /// <summary>
    /// Clear the contents of the array.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < m_iCount; i++)
        {
            m_contents[i] = default;
        }
        m_iCount = 0;
    }

    /// <summary>
    /// Returns the element at the position "index".
    /// </summary>
    /// <param name="index">index of the element to return</param>
    /// <returns>element at "index"</returns>
    public T Get(int index)
    {
        return m_contents[index];
    }

    /// <summary>
    /// Returns the element at the position "index".
    /// <br>Returns null if index is invalid.</br>
    /// </summary>
    /// <param name="index">index of the element to return</param>
    /// <returns>element at "index", null if index is invalid</returns>
    public T GetSafe(int index)
    {
        var result = default(T);
        if(index < m_iCount && index >= 0)
        {
            result = m_contents[index];
        }

        return result;
    }

    /// <summary>
    /// Overloading the "[]" operator
    /// <br>Furthermore, index should be less than the current size of the array,
    /// i.e. it does not index into the container capacity.</br>
    /// For example, a container has a capacity of 8, but only 5 are filled
    /// and the user
    /// is trying to access the 6th element - it is not available.
    /// </summary>
    /// <param name="i">index</param>
    /// <returns>element at index i</returns>
    public T this[int i]
    {
        get { return m_contents[i]; }
        set { m_contents[i] = value; }
    }

    /// <summary>
    /// Exchange the positions of the element at "index" and the last element of the array.
    /// </summary>
    /// <param name="index"></param>
    public void SwapWithLast(int index)
    {
        if (m_iCount > 0 && index < m_iCount - 1)
        {
            T temporary = m_contents[m_iCount - 1];
            m_contents[m_iCount - 1] = m_contents[index];
            m_contents[index] = temporary;
        }
    }

    /// <summary>
    /// Exchange the positions of two elements within the array
    /// </summary>
    /// <param name="index1">first element to swap</param>
    /// <param name="index2">second element to swap</param>
    public void Swap(int index1, int index2)
    {
        if (m_iCount > 0 && index1 < m_iCount && index2 < m_iCount && index1 != index2)
        {
            T temporary = m_contents[index2];
            m_contents[index2] = m_contents[index1];
            m_contents[index1] = temporary;
        }
    }

    /// <summary>
    /// Removes the element at "index" position with shifting the data.
    /// </summary>
    /// <param name="index"></param>
    public void RemoveWithShifting(int index)
    {
        if (index < m_iCount)
        {
            for (int i = index; i < m_iCount; i++)
            {
                if (i + 1 < m_contents.Length && i + 1 < m_iCount)
                {
                    m_contents[i] = m_contents[i + 1];
                }
                else
                {
                    m_contents[i] = default;
                }
            }
            m_iCount--;
        }
    }

    /// <summary>
    /// Removes the first found element which is equal to the given one with shifting the data.
    /// </summary>
    /// <param name="objectToRemove"></param>
    public void RemoveWithShifting(T objectToRemove)
    {
        bool found = false;
        for (int i = 0; i < m_iCount; i++)
        {
            if (!found)
            {
                if (EqualityComparer<T>.Default.Equals(m_contents[i], objectToRemove))
                {
                    found = true;
                    if (i + 1 < m_contents.Length && i + 1 < m_iCount)
                    {
                        m_contents[i] = m_contents[i + 1];
                    }
                    else
                    {
                        m_contents[i] = default;
                    }
                }
            }
            else
            {
                if (i + 1 < m_contents.Length && i + 1 < m_iCount)
                {
                    m_contents[i] = m_contents[i + 1];
                }
                else
                {
                    m_contents[i] = default;
                }
            }
        }
        if (found)
        {
            m_iCount--;
        }
    }

    /// <summary>
    /// Removes all the elements which are equal to the default
    /// value of their type with a swapping algorithm which goes
    /// from the end to the beginning.
    /// </summary>
    public void RemoveDefaultValuesSwapping()
    {
        for (int i = m_iCount - 1; i > -1; i--)
        {
            if(EqualityComparer<T>.Default.Equals(m_contents[i], default))
            {
                SwapWithLastAndRemove(i);
            }
        }
    }

    /// <summary>
    /// Removes the element at "index" position with a swapping algorithm.
    /// It sets the default value of T after the swap.
    /// </summary>
    /// <param name="index"></param>
    public void Remove(int index)
    {
        if (index < m_iCount)
        {
            SwapWithLast(index);
            m_contents[m_iCount - 1] = default;
            m_iCount--;
        }
    }

    /// <summary>
    /// Removes the element at "index" position with a swapping algorithm.
    /// It sets the default value of T after the swap.
    /// </summary>
    /// <param name="index"></param>
    public void RemoveAndSwapWithLast(int index)
    {
        SwapWithLast(index);
        m_contents[m_iCount - 1] = default;
        m_iCount--;
    }

    /// <summary>
    /// Removes the first found element which is equal to the given one with a swapping algorithm.
    /// It sets the default value of T after the swap.
    /// </summary>
    /// <param name="objectToRemove"></param>
    public void RemoveAndSwapWithLast(T objectToRemove)
    {
        int indexOfObjectToRemove = Find(objectToRemove);
        if(indexOfObjectToRemove > -1)
        {
            SwapWithLast(indexOfObjectToRemove);
            m_contents[m_iCount - 1] = default;
            m_iCount--;
        }
    }

    /// <summary>
    /// Removes the last element in the array.
    /// </summary>
    public T RemoveLast()
    {
        var elementToReturn = default(T);
        if (m_iCount > 0)
        {
            elementToReturn = m_contents[m_iCount - 1];
            m_contents[m_iCount - 1] = default;
            m_iCount--;
        }

        return elementToReturn;
    }

    /// <summary>
    /// Takes index 0 and fills it with the last element, so with one element the slot is just
    /// cleared.
    /// </summary>
    public T RemoveFirstAndSwapWithLast()
    {
        var elementToReturn = default(T);
        if(m_iCount > 0)
        {
            var lastElement = m_contents[m_iCount - 1];
            elementToReturn = m_contents[0];
            m_contents[0] = lastElement;
            m_contents[m_iCount - 1] = default;
            m_iCount--;
        }

        return elementToReturn;
    }

    /// <summary>
    /// Returns the removed element and returns default when the index is beyond Count.
    /// </summary>
    public T SwapWithLastAndRemove(int index)
    {
        var elementToReturn = default(T);
        if (m_iCount > 0 && index < m_iCount)
        {
            T lastElement = m_contents[m_iCount - 1];
            elementToReturn = m_contents[index];
            m_contents[index] = lastElement;
            m_contents[m_iCount - 1] = default;
            m_iCount--;
        }

        return elementToReturn;
    }

    /// <summary>
    /// Removes the element at "index" position with shifting the data.
    /// </summary>
    /// <param name="index"></param>
    public void RemoveWithShiftingNoDefault(int index)
    {
        if (index < m_iCount)
        {
            for (int i = index; i < m_iCount; i++)
            {
                if (i + 1 < m_contents.Length && i + 1 < m_iCount)
                {
                    m_contents[i] = m_contents[i + 1];
                }
            }
            m_iCount--;
        }
    }

    /// <summary>
    /// Removes the first found element which is equal to the given one with shifting the data.
    /// </summary>
    /// <param name="objectToRemove"></param>
    public void RemoveWithShiftingNoDefault(T objectToRemove)
    {
        bool found = false;
        for (int i = 0; i < m_iCount; i++)
        {
            if (!found)
            {
                if (EqualityComparer<T>.Default.Equals(m_contents[i], objectToRemove))
                {
                    found = true;
                    if (i + 1 < m_contents.Length && i + 1 < m_iCount)
                    {
                        m_contents[i] = m_contents[i + 1];
                    }
                }
            }
            else
            if (i + 1 < m_contents.Length && i + 1 < m_iCount)
            {
                m_contents[i] = m_contents[i + 1];
            }
        }
        if (found)
        {
            m_iCount--;
        }
    }

    /// <summary>
    /// Removes the element at "index" position with a swapping algorithm.
    /// </summary>
    /// <param name="index"></param>
    public void RemoveNoDefault(int index)
    {
        if (index < m_iCount)
        {
            SwapWithLast(index);
            m_iCount--;
        }
    }

    /// <summary>
    /// Removes the first found element which is equal to the given one with a swapping algorithm.
    /// </summary>
    /// <param name="objectToRemove"></param>
    public void RemoveAndSwapWithLastNoDefault(T objectToRemove)
    {
        int indexOfObjectToRemove = Find(objectToRemove);
        if (indexOfObjectToRemove > -1)
        {
            SwapWithLast(indexOfObjectToRemove);
            m_iCount--;
        }
    }

    /// <summary>
    /// Removes the last element in the array.
    /// </summary>
    public T RemoveLastNoDefault()
    {
        var elementToReturn = default(T);
        if (m_iCount > 0)
        {
            elementToReturn = m_contents[m_iCount - 1];
            m_iCount--;
        }

        return elementToReturn;
    }

    /// <summary>
    /// Removes the first element in the array.
    /// </summary>
    public T RemoveFirstAndSwapWithLastNoDefault()
    {
        var elementToReturn = default(T);
        if (m_iCount > 0)
        {
            var lastElement = m_contents[m_iCount - 1];
            elementToReturn = m_contents[0];
            m_contents[0] = lastElement;
            m_iCount--;
        }

        return elementToReturn;
    }

    public T SwapWithLastAndRemoveNoDefault(int index)
    {
        var elementToReturn = default(T);
        if (m_iCount > 0 && index < m_iCount)
        {
            T lastElement = m_contents[m_iCount - 1];
            elementToReturn = m_contents[index];
            m_contents[index] = lastElement;
            m_iCount--;
        }

        return elementToReturn;
    }

    /// <summary>
    /// Returns the contents of the array.
    /// </summary>
    public T[] Content
    {
        get { return m_contents; }
    }

    /// <summary>
    /// Returns the size of the array.
    /// </summary>
    public int Count
    {
        get { return m_iCount; }
    }

    /// <summary>
    /// Returns the current size of the array.
    /// </summary>
    /// <returns></returns>
    public int GetCount()
    {
        return m_iCount;
    }

    /// <summary>
    /// Returns the maximum number of elements in the array.
    /// </summary>
    /// <returns></returns>
    public int GetCapacity()
    {
        return m_contents.Length;
    }

    /// <summary>
    /// Find the first object which matches the given one.
    /// <br>If not found, returns -1.</br>
    /// </summary>
    /// <param name="objectToFind"></param>
    /// <returns></returns>
    public int Find(T objectToFind)
    {
        int indexToReturn = -1;
        for (int i = 0; i < m_iCount; i++)
        {
            if (EqualityComparer<T>.Default.Equals(m_contents[i], objectToFind))
            {
                indexToReturn = i;
                break;
            }
        }

        return indexToReturn;
    }

    /// <summary>
    /// Searches only the used part of the array.
    /// </summary>
    public int Find(Predicate<T> predicate)
    {
        return Array.FindIndex(m_contents, 0, m_iCount, predicate);
    }

    /// <summary>
    /// Sorts the contents of the array.
    /// </summary>
    public void Sort()
    {
        Array.Sort(m_contents, 0, m_iCount);
    }

    /// <summary>
    /// Sorts the contents of the array.
    /// <br>Takes into account a comparer.</br>
    /// </summary>
    public void Sort( IComparer comparer)
    {
        Array.Sort(m_contents, 0, m_iCount, comparer);
    }

    /// <summary>
    /// Returns the last element of the array.
    /// </summary>
    public T Last
    {
        get { return m_contents[m_iCount - 1]; }
    }

    /// <summary>
    /// Returns a random element of the array.
    /// </summary>
    public T GetRandom()
    {
        return m_contents[UnityEngine.Random.Range(0, m_iCount)];
    }
}
