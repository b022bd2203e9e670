/*
 * Hands out the added elements in random order, with each entry given out once per pass, like
 * drawing from a bag. Elements above the cursor have already been dealt this pass. Each `GetNext`
 * swaps a random unused element into the cursor slot and moves the cursor down. When one element
 * is left, it is returned and the cursor resets to start a new pass.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class cShuffleBag<T>
{
    List<T> m_Elements = new List<T>();
    int m_Cursor = -1;
    System.Random m_Random;
    bool m_bFinished;

    public cShuffleBag()
    {
        string sSeed = DateTime.Now.ToString();
        // The seed is the hash of the current date-time text, so bags created in the same second
        // get the same sequence.
        m_Random = new System.Random(sSeed.GetHashCode());
    }

    public void Add(T value)
    {
        m_Elements.Add(value);
        // Adding resets the cursor to the end, so a new pass starts over the whole list.
        m_Cursor = m_Elements.Count - 1;
    }

    public void Add(T value, int count)
    {
        // A count of zero or less adds nothing but still resets the cursor.
        while (count-- > 0)
        {
            m_Elements.Add(value);
        }
        m_Cursor = m_Elements.Count - 1;
    }

    public T GetNext()
    {
        if (m_Elements.Count == 0)
        {
            return default(T);
        }

        // With three elements, the cursor goes 2, then 1, then returns index 0 and resets to 2.
        // The finished flag stays set until `Clear`.
        if (m_Cursor < 1)
        {
            m_bFinished = true;

            m_Cursor = m_Elements.Count - 1;

            return m_Elements[0];
        }

        // Picks an unused element at or below the cursor and swaps it into the cursor slot.
        // Everything above the cursor has already been handed out this pass.
        int nRandom = m_Random.Next(0, m_Cursor + 1);

        T value = m_Elements[nRandom];
        m_Elements[nRandom] = m_Elements[m_Cursor];
        m_Elements[m_Cursor] = value;

        m_Cursor--;
        return value;
    }

    public void Clear()
    {
        m_Elements.Clear();
        m_Cursor = -1;
        m_bFinished = false;
    }

    public bool HasFinished()
    {
        return m_bFinished;
    }

    public int GetNumberOfElements()
    {
        return m_Elements.Count;
    }

    public void GetUnusedItems(ref Dictionary<T, int> unusedItems)
    {
        unusedItems.Clear();

        // Counts entries from the cursor down to 0, those not yet dealt this pass. Right after a
        // pass ends the cursor has reset, so every element is counted.
        for (int i = m_Cursor; i >= 0; --i)
        {
            if (unusedItems.ContainsKey(m_Elements[i]))
            {
                ++unusedItems[m_Elements[i]];
            }
            else
            {
               unusedItems.Add(m_Elements[i], 1);
            }
        }
    }
}
