/*
 * Plays one looping background track and one-off sound effects through a single AudioSource,
 * caching each loaded AudioClip in a dictionary keyed by its Resources path. Instance returns the
 * live manager or builds a new GameObject for it, and Start reads effect and music volumes from
 * the game config. PlayBGM runs a volume dip and an asynchronous load-and-play side by side.
 * PlaySE and PointPlaySE load a clip on first use and play it at the effect volume. OnDestroy
 * drops the static reference and the cache, so the next Instance call builds a fresh manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Because of these attributes, AddComponent&lt;SoundManager&gt; in Instance also adds the
/// AudioSource and AudioListener that Awake and Init rely on.
/// </summary>
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(AudioListener))]

public class SoundManager : MonoBehaviour
{
    /* 注意我们在开头使用的关键字static,这很重要
    the static keyword preserves this variable through scenes, which is vital */
    private static SoundManager _instance;   
	public static SoundManager Instance
    {
        get
        {
	        if (_instance == null)
	        {
	            GameObject obj1 = new GameObject("SoundManager");
	            _instance = obj1.AddComponent<SoundManager>();
	        }
	        return _instance;
	    }
	}
    /* 
    我们设置它为 static 的，让变量保留在整个游戏生命周期里
    如果我们没有将它设置为 static，那么如果我们跳到另外一个场景的话，该对象也会被清除    
    we're setting the variable to static which allows the variable to retain throughout the game.
    If we didn't set it to static then this object would be wiped if we jumped to another scene */
    
	private AudioSource _audio;
	/// <summary>
	/// Effect volume, read from config in Init and passed as the scale for every effect.
	/// </summary>
	private float _SEVolume;
	/// <summary>
	/// Music volume, read from config in Init and applied to the AudioSource.
	/// </summary>
	private float _BGMVolume;
	/// <summary>
	/// Clip cache keyed by Resources path. The first entry for a key stays, and a value may be null
	/// when a synchronous load found nothing.
	/// </summary>
	private Dictionary<string,AudioClip> _sounds = new Dictionary<string,AudioClip>();
	void Awake()
	{
        /* 当这个对象初始化时设置音频源参数
        sets our sound component up */
		_audio = GetComponent<AudioSource>();
	}

	void Start()
	{
		Init();
	}
    /* 初始化设置 */
    void Init()
    {
		// Parenting to the main camera at local zero puts this object's listener and source at the
		// camera. With no main camera, the object stays where it was created.
		if(Camera.main != null)
		{
	        transform.parent  = Camera.main.transform;
	        transform.localPosition = Vector3.zero;
		}
        _audio.loop = true;

        /* 如果有背景声则播放背景声 */
		if(_audio.clip != null)
		{
	        _audio.Play();
		}
        // Init runs from Start, so PLPGameContainer.Instance and its config have to exist by
        // then.
        _SEVolume = PLPGameContainer.Instance.plpConfig.soundV;
        _BGMVolume = PLPGameContainer.Instance.plpConfig.musicV;
        _audio.volume = _BGMVolume;
    }

    /// <summary>清除所有音效
    /// Clears all sounds
    /// </summary>
	void OnDestroy() {
		// Clearing the static reference lets Instance build a new manager once this one is gone.
		_instance = null;
		_sounds.Clear();
		// With the cache emptied, clips that only it held become unused and can be freed here.
		Resources.UnloadUnusedAssets();
	}


    /// <summary>添加到音效/BGM列表
    /// Adds an audio clip to a list
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="value">Value.</param>
    private void AddClip(string key, AudioClip value)
    {
        // Duplicate keys are ignored, so the first clip stored for a path is kept.
        if (_sounds.ContainsKey(key))
        {
            return;
        }

        _sounds.Add(key, value);
    }

    /// <summary>根据KEY获取Clip
    /// Gets the audio clip by key.
    /// </summary>
    /// <returns>The audio clip by key.</returns>
    /// <param name="key">Key.</param>
    private AudioClip GetAudioClipByKey(string key)
    {
        // Logs and returns null both for a path never cached and for a cached null. Callers pass
        // that null on to playback.
        if (!_sounds.ContainsKey(key))
        {
            Debug.LogError("不存在的Key");
            return null;
        }

        if (_sounds[key] == null)
        {
            Debug.LogError("Key对应资源引用丢失");
            return null;
        }

        return _sounds[key];
    }

    /// <summary>根据路径加载Clip - 同步方法
    /// Loaded the audio clip by path - synchronous method
    /// </summary>
    /// <param name="path">Path.</param>
    private void LoadAudioClipByPath(string path)
    {
        // Does nothing when the path is cached. Otherwise it stores the Resources.Load result
        // under the path, null included.
        if (!_sounds.ContainsKey(path))
        {
            //先找内存中找Clip,找不到则从默认地址找
            AudioClip clip = Resources.Load<AudioClip>(path);
            //用路径作为Key来保存Clip
            //use the path as a new dictionary entry in case the user wants to replay the same clip
            AddClip(path, Resources.Load<AudioClip>(path));
        }
    }

    /// <summary>根据路径异步加载Clip
    /// Loaded the audio clip by path - asynchronous loading
    /// </summary>
    /// <returns>The audio clip async by path.</returns>
    /// <param name="path">Path.</param>
    private IEnumerator LoadAudioClipAsyncByPath(string path)
    {
        // A cached path ends the coroutine at once. Otherwise, if request.asset is null when first
        // read, it logs and stops without caching; if not, it waits for the request and then
        // caches the clip.
        if (!_sounds.ContainsKey(path))
        {
            ResourceRequest request = Resources.LoadAsync<AudioClip>(path);
            AudioClip clip = request.asset as AudioClip;
            if (clip == null)
            {
                Debug.LogError("路径错误");
                yield break;
            }
            //先等异步资源完毕，异步资源还没加载完毕的clip无法播放也无法获得正确的timer值
            yield return request;
            AddClip(path, clip);
        }
    }


    private bool CanPlayBackSound()
    {
        return true;
    }

    /* 我们设置的这些函数会在外部类直接用到，所以我们设置为公有的 */

    /* Here are the functions that we're going to call in the editor, 
    those function need to be available by other classes and so are set as public 
*/
    /// <summary>开始播放背景声
    /// Plays the BGM.
    /// </summary>
    /// <param name="path">Path.</param>
    public void PlayBGM(string path)
    {
        // The dip and the load run as two independent coroutines, so the new clip can start while
        // the volume is still changing.
        StartCoroutine(FIFO());
        //调用异步加载背景声
        StartCoroutine(PlayBGMByPath(path));
    }

    /// <summary>播放音效
    /// Plaies the SE.
    /// </summary>
    /// <param name="path">Path.</param>
    public void PlaySE(string path)
    {
        StartCoroutine(PlaySEByPath(path));
    }

    /// <summary>播放指定位置的音效
    /// Poins the plays SE.
    /// </summary>
    /// <param name="path">Path.</param>
    /// <param name="point">Point.</param>
    public void PointPlaySE(string path, Vector3 point)
    {
        StartCoroutine(PlaySEAtPoint(path,point));
    }

    /// <summary>播放背景声协程
    /// 如果背景声已保存到Sounds，则直接播放否则异步加载后播放
    ///     
    /// Plaies the audio clip BGM using coroutine.
    /// If the Clip is huge then the fade voice will help you
    /// </summary>
    /// <returns>The BGM by path.</returns>
    /// <param name="path">Path.</param>
    private IEnumerator PlayBGMByPath(string path)
    {

        _audio.loop = true;

        /* 异步加载需要播放的背景声 */
        yield return LoadAudioClipAsyncByPath(path);
        
        // Indexes the cache directly, so a load that stored nothing throws KeyNotFoundException
        // here and the previous clip keeps playing.
        _audio.clip = _sounds[path];
        _audio.Play();
    }
	/// <summary>
	/// Lowers and then raises the source volume over about two seconds, in twenty waits of 0.1 s.
	/// The step grows on each pass, so the total change is 0.1, 0.3, 0.6 and 1.0 after four passes.
	/// Starting from 1.0, the volume goes 0.9, 0.7, 0.4, 0.0 in the first loop and rises back to
	/// the music volume, never above it, in the second.
	/// </summary>
	private IEnumerator FIFO()//淡入淡出
	{
		for(int  i = 1; i < 11;++i)
		{
			_audio.volume -= i*0.1f;
			
			yield return new WaitForSeconds (0.1f);
		}
		for(int  i = 1; i < 11;++i)
		{
			_audio.volume = Mathf.Min(_audio.volume + i*0.1f, _BGMVolume);
			
			yield return new WaitForSeconds (0.1f);
		}

		
	}
    /* 再说一次，这仅仅是为了防止音效后台播放产生噪音，可自己设定 */
    private bool CanPlaySoundEffect()
    {
        // Always true, so the checks in the two effect coroutines never stop playback.
        return true;
    }

    /// <summary>在指定位置播放音效
    /// Plaies the SE to given point using coroutine.
    /// </summary>
    /// <returns>The SE at point.</returns>
    /// <param name="path">Path.</param>
    /// <param name="position">Position.</param>
    private IEnumerator PlaySEAtPoint(string path, Vector3 position)
    {
        /* 检查是否能播放 */
        if (!CanPlaySoundEffect())
        {
            yield break;
        }

        AudioClip clip;

        // 检查是否已经有加载资源
        if (_sounds.ContainsKey(path))
        {
            clip = _sounds[path];
        }
        else
        {
            yield return LoadAudioClipAsyncByPath(path);
            clip = GetAudioClipByKey(path);
        }
        /* 在指定的位置播放音效 */
        AudioSource.PlayClipAtPoint(clip, position, _SEVolume);
    }

    /* 这个函数会从引用字典或者路径中加载一个音频文件播放出来 */

    /// <summary>根据路径播放音效协程
    /// Plaies the audio clip SE using coroutine.
    /// </summary>
    /// <returns>The SE by path.</returns>
    /// <param name="path">Path.</param>
    private IEnumerator PlaySEByPath(string path)
    {
        /* 检查是否能播放 */
        if (!CanPlaySoundEffect())
        {
            yield break;
        }

        /* 如果引用字典中没有该音频则异步加载并保存到引用字典方便下次直接播放 －如果经常播放该音频片段的话就比较方便
         * 如果异步加载就算只播放一次也会保存到引用字典 */
        if (!_sounds.ContainsKey(path))
        {
            yield return LoadAudioClipAsyncByPath(path);
        }
        AudioClip clip = GetAudioClipByKey(path);
        /* 播放出音效 */
        _audio.PlayOneShot(clip,_SEVolume);
    }
}
