/*
 * Lazily created singleton with a private constructor and no state or behaviour of its own; the
 * first Instance access creates it.
 */
using UnityEngine;

public class MainUIManager
{
    private static MainUIManager instance;

    public static MainUIManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MainUIManager();
            }

            return instance;
        }
    }

    private MainUIManager()
    {
    }
}
