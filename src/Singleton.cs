/*
 * Generic base that gives each subclass T one shared instance: the first Instance call searches
 * the scene with FindObjectOfType and caches the result in a static field per T. Destroy clears
 * that cache so the next access searches again.
 */
using UnityEngine;

/// <summary>
/// このクラスを継承するとシングルトンパターンになります
/// </summary>
/// <typeparam name="T"></typeparam>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance{
		get
		{
			if( instance == null ){
				instance = (T)FindObjectOfType( typeof(T) );
			}
			return instance;
		}
	}

    public void Destroy()
    {
        instance = null;
    }
}
