using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Represents downloaded CrossPromoData. Serialized from JSON remote config object.
/// </summary>
[System.Serializable]
public class RemoteCrossPromoData<T>
{
    public T[] m_crossPromoDataArray;
}

/// <summary>
/// Randomable object container to be used with ModularRandomizer class.
/// </summary>
public class RandomableObject<T>
{
    /// <summary>
    /// Internal item property and it's random priority and probability drop factor.
    /// </summary>
    public readonly T item;
    public readonly float priority;

    private readonly bool countless;
    private int mCount;

    private float probabilityDrop;
    private float probability;

    public RandomableObject(T item, int maximumCount, bool countless, float priority, float probabilityDrop)
    {
        this.item = item;
        this.priority = priority;

        this.mCount = maximumCount;
        this.countless = countless;

        if (maximumCount <= 0)
        {
            throw new System.Exception("Maximum count cannot be <= 0!");
        }

        this.ProbabilityDrop = probabilityDrop;
    }

    public int count
    {
        get
        {
            return mCount;
        }
        set
        {
            if (!countless)
            {
                mCount = value;
            }
        }
    }

    public float Probability
    {
        get
        {
            return probability;
        }
        set
        {
            if (value < 0f)
            {
                probability = 0f;
            }
            else if (value > 1f)
            {
                probability = 1f;
            }
            else
            {
                probability = value;
            }
        }
    }

    public float ProbabilityDrop
    {
        get
        {
            return probabilityDrop;
        }
        set
        {
            if (value < 0f)
            {
                probabilityDrop = 0f;
            }
            else if (value > 1f)
            {
                probabilityDrop = 1f;
            }
            else
            {
                probabilityDrop = value;
            }
        }
    }
}

/// <summary>
/// Class with all necessary data to show cross promo and make it active and in use.
/// Could be serialized from remote config.
/// </summary>
[System.Serializable]
public class RemoteSingleCrossPromoData
{
    public string m_strImageURL;
    public string m_strMiniImageURL;
    public string m_strAppURL;
    public string m_strBundleID;
    public float m_fPriority;
    public Sprite m_sprite;
    public Sprite m_miniSprite;
}

/// <summary>
/// Randomizer utility that randomize a pretty variable amount of objects and with any drop probability and priority.
/// Initialize after adding any objects.
/// </summary>
/// <typeparam name="T">Randomable object type.</typeparam>
public class ModularRandomizer<T>
{
    /// <summary>
    /// List of randomable objects, sum of randomable objects priorities and initialization flag.
    /// </summary>
    private readonly List<RandomableObject<T>> randomableObjects;
    private float prioritySum;
    private bool isInitialized;

    private int peekedStored = -1;

    /// <summary>
    /// Constructor.
    /// </summary>
    public ModularRandomizer()
    {
        // Initializing list.
        this.randomableObjects = new List<RandomableObject<T>>();
        this.prioritySum = 0f;
        this.isInitialized = false;
    }

    /// <summary>
    /// Randomizer should be initialized before GetRandom.
    /// You could add more objects after initializing, then you should initialize once more.
    /// </summary>
    public void Initialize()
    {
        for (int i = 0; i < randomableObjects.Count; i++)
        {
            randomableObjects[i].Probability = randomableObjects[i].priority / this.prioritySum;
        }

        this.isInitialized = true;
    }

    /// <summary>
    /// Add randomable item to item pool.
    /// </summary>
    /// <param name="item"></param>
    /// <param name="maximumCount">Maximum amount of items of this type in randomizer pool. Type can't be returned more than specified amount of times in one iteration.</param>
    /// <param name="priority">Random priority of this item in randomizer pool.</param>
    /// <param name="probabilityDrop">Probability drop after getting item of this type.</param>
    /// <param name="countless">This item can be return unlimited amount of times.</param>
    public void Add(T item, int maximumCount, float priority, float probabilityDrop, bool countless = false)
    {
        if (maximumCount <= 0)
        {
            return;
        }

        this.isInitialized = false;
        this.prioritySum += priority;
        this.randomableObjects.Add(new RandomableObject<T>(item, maximumCount, countless, priority, probabilityDrop));
    }

    /// <summary>
    /// Remove item from item pool.
    /// </summary>
    /// <param name="item"></param>
    /// <param name="removeAll">Remove all objects of type or not.</param>
    public void Remove(T item, bool removeAll = false)
    {
        for (int i = 0; i < randomableObjects.Count; i++)
        {
            T randomableItem = randomableObjects[i].item;

            if (randomableItem.Equals(item))
            {
                this.prioritySum -= randomableObjects[i].priority;
                randomableObjects.RemoveAt(i);
                this.isInitialized = false;

                if (!removeAll)
                {
                    break;
                }
                else
                {
                    i--;
                }
            }
        }
    }

    public bool IsEmpty()
    {
        if(randomableObjects.Count == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Get random object from item pool.
    /// Will return null if item pool is empty.
    /// Throws an exception if not initializaed.
    /// </summary>
    /// <returns>Random object of T.</returns>
    public T GetRandom()
    {
        T randomized = PeekRandom();
        this.AdjustList(peekedStored);
        peekedStored = -1;

        return randomized;
    }

    public T PeekRandom()
    {
        if (!this.isInitialized)
        {
            throw new System.Exception("Cannot get random item before initializing the randomizer!");
        }

        if (randomableObjects.Count == 0)
        {
            return default(T);
        }

        float randomNumber = Random.Range(0f, 1f);
        float probabilitySum = 0f;

        for (int i = 0; i < randomableObjects.Count; i++)
        {
            probabilitySum += randomableObjects[i].Probability;
            if (randomNumber <= probabilitySum)
            {
                peekedStored = i;
                return randomableObjects[i].item;
            }
        }

        // Floating point rounding errors.
        peekedStored = randomableObjects.Count - 1;
        return randomableObjects[randomableObjects.Count - 1].item;
    }

    public void AcceptPreviouslyPeeked()
    {
        this.AdjustList(peekedStored);
        peekedStored = -1;
    }

    /// <summary>
    /// Adjust item list depending on drop probability.
    /// </summary>
    /// <param name="chosenIndex">Index of chosen random object.</param>
    private void AdjustList(int chosenIndex)
    {
        if (chosenIndex < 0)
        {
            return;
        }
        RandomableObject<T> chosenObject = randomableObjects[chosenIndex];

        // Precache values
        float newPrioritySum = this.prioritySum - chosenObject.priority;
        float remainingProbabilityPool = 0f;

        // Adjusting.
        remainingProbabilityPool = 0f;

        if (--chosenObject.count == 0)                                                      // Current item should be removed, whole drop probability for it goes into others
        {
            remainingProbabilityPool = chosenObject.Probability;                            // Store removed one probability in case of floating point error
        }
        else if (chosenObject.Probability < chosenObject.ProbabilityDrop)                   // Current item should be removed, whole drop probability for it goes into others
        {
            remainingProbabilityPool = chosenObject.Probability;
            chosenObject.count = 0;
        }
        else                                                                                // Current item probability is still above probability drop, other should take remaining probability
        {
            remainingProbabilityPool = chosenObject.ProbabilityDrop;
            chosenObject.Probability -= chosenObject.ProbabilityDrop;
        }

        for (int i = 0; i < randomableObjects.Count; i++)
        {
            if (i == chosenIndex)
            {
                continue;
            }

            randomableObjects[i].Probability += remainingProbabilityPool * (randomableObjects[i].priority / newPrioritySum);
        }

        if (chosenObject.count == 0)
        {
            this.prioritySum = newPrioritySum;
            randomableObjects.RemoveAt(chosenIndex);
        }
    }
}

/// <summary>
/// Handler of cross promo from this game to other games after finishing first level.
/// </summary>
public class CrossPromo : Singleton<CrossPromo>
{
    private const string c_strEnabledKey = "crossPromo_enabled";
    private const string c_strEnabledMiniKey = "crossPromoMini_enabled";
    private const string c_strCrossPromoJSON = "crossPromoJSON";

    // Unity event that requests for available games.
    public static UnityAction<List<string>> s_showAvailabilityRequest;

    // Class internal variables.
    private bool m_bCrossPromoMiniEnabled;                                                      // Is mini version of cross promo enabled or not.
    private bool m_bIsReady;                                                                    // Internal flag that indicates that cross promo data is ready to be shown.

    private RemoteCrossPromoData<RemoteSingleCrossPromoData> m_downloadedData;                  // All downloaded data.
    private RemoteSingleCrossPromoData m_randomedData;                                          // Data that was just hardly randomed and downloaded.
    private RemoteSingleCrossPromoData m_dataInUse;                                             // Currently active data which is in use and shows an image.

    private ModularRandomizer<RemoteSingleCrossPromoData> m_promoRandomizer;                    // Randomizer for cross promo that uses all downloaded data with its priority.

    private void OnEnable()
    {
        RemoteConfig.m_onChange += Refresh;
    }

    private void OnDisable()
    {
        RemoteConfig.m_onChange -= Refresh;
    }

    private static string RemoveSpecialCharacters(string str)
    {
        System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("[^\\w\\d]");
        return r.Replace(str, string.Empty);
    }

    /// <summary>
    /// Initialize cross promo. Should be called once after initializing all other necesaray services such as firebase.
    /// </summary>
    public static void Initialize()
    {
        Instance.Refresh();
    }

    /// <summary>
    /// Refresh callback called after initialization and any remote config refreash.
    /// </summary>
    private void Refresh()
    {
        bool bEnabled = RemoteConfig.GetBool(c_strEnabledKey, true);
        m_bCrossPromoMiniEnabled = RemoteConfig.GetBool(c_strEnabledMiniKey, true);

        if (bEnabled)
        {
            //-------------
            // Data is remote json for cross promo, so we should parse it.
            //-------------
            string json = RemoteConfig.GetString(c_strCrossPromoJSON, string.Empty);
            m_downloadedData = JsonUtility.FromJson<RemoteCrossPromoData<RemoteSingleCrossPromoData>>(json);

            //-------------
            // If there is no data, we should not activate.
            //-------------
            if(m_downloadedData == null)
            {
                Debug.Log("No cross promo available remotely or not yet downloaded. Aborting.");
                return;
            }

            //-------------
            // Prepare for Available request.
            //-------------
            PrepareAndSendRequestForAvailablePromo();
        }
        else
        {
            m_randomedData = null;
            m_dataInUse = null;
            m_bIsReady = false;
        }
    }

    /// <summary>
    /// Creates an event to invoke for cross promo available request.
    /// </summary>
    private void PrepareAndSendRequestForAvailablePromo()
    {
        //-------------
        // Create and prepare a list to store all BUNDLE_IDs of all remotely online cross promos.
        //-------------
        List<string> data = new List<string>();

        if (m_downloadedData.m_crossPromoDataArray == null)
        {
            Debug.Log("DOWNLOaDED DATA is null");
            return;
        }

        //-------------
        // It is easy to foreach if the array exists and it is not null.
        //-------------
        foreach (RemoteSingleCrossPromoData singleData in m_downloadedData.m_crossPromoDataArray)
        {
            data.Add(singleData.m_strBundleID);
        }

        // Save list and trigger an event to request for available list. Probabably some layers will handle that request and send back list of available ones.
        if (s_showAvailabilityRequest != null)
        {
            s_showAvailabilityRequest(data);
        }
        else
        {
            Debug.Log("There is noone to listen to request! Aborting cross promo initialization");
        }
    }

    /// <summary>
    /// Check if cross promo is ready to show.
    /// </summary>
    public bool isReady
    {
        get
        {
            return m_bIsReady;
        }
    }

    /// <summary>
    /// Get active cross promo data.
    /// If there is no active cross promo there will be null returned.
    /// </summary>
    public RemoteSingleCrossPromoData data
    {
        get
        {
            return m_dataInUse;
        }
    }

    /// <summary>
    /// A callback for available list response.
    /// Should be called AFTER initialization in some external service, and before that call will be ignored and nothing will be shown.
    /// </summary>
    /// <param name="availableForShow">List of available BUNDLE_ID-s.</param>
    public static void SetAvailable(List<string> availableForShow)
    {
        if (Instance.m_downloadedData == null || Instance.m_downloadedData.m_crossPromoDataArray == null)
        {
            return;
        }
        Instance.SetupRandomizerAndRandom(availableForShow);
        Instance.Setup();
    }

    /// <summary>
    /// Setup randomizer to randomize after request response for available cross promos.
    /// </summary>
    /// <param name="availableforShow">List of BUNDLE_ID-s of available cross promos to show.</param>
    private void SetupRandomizerAndRandom(List<string> availableforShow)
    {
        //-------------
        // ATTENTION_1
        // Here we add all available cross promos into the randomizer with priority from data and count of 2. That means we could show that cross promo 2 times.
        // You can change here priority and count like you want. 
        // For example - if count is 1, then after showing one cross promo 2 times, it will no longer be showed because it runs out (from randomizer) until the next application start.
        // Or you can change count from 2 to 5, which means that one cross promo could be shown 5 times until it gets deleted from the randomizer.
        //-------------
        m_promoRandomizer = new ModularRandomizer<RemoteSingleCrossPromoData>();
        foreach (RemoteSingleCrossPromoData data in m_downloadedData.m_crossPromoDataArray)
        {
            if (availableforShow.Contains(data.m_strBundleID))
            {
                this.m_promoRandomizer.Add(data, 2, data.m_fPriority, 0, true);
            }
        }

        //-------------
        // ATTENTION_2
        // If list of available cross promos is empty, there is nothing to drop, we could just abort and not take anything from downloaded remote data.
        // Basically it means that all promos are installed and we should close them and not show.
        //-------------
        if (m_promoRandomizer.IsEmpty())
        {
            Debug.Log("No cross promo available at this time");
            return;
        }

        m_promoRandomizer.Initialize();
        m_randomedData = m_promoRandomizer.GetRandom();
        Debug.Log("Cross Promo succesfully randomed.");
    }

    /// <summary>
    /// Setup internal prefabs after data randomization.
    /// </summary>
    private void Setup()
    {
        //-------------
        // ATTENTION_3
        // If there is no randomized data, avoid requesting for new promo until next time.
        //-------------
        if(m_randomedData == null)
        {
            return;
        }

        //-------------
        // ATTENTION_4
        // There is nothing todo if there is no app url.
        // Developer should always provide app url.
        //-------------
        if (string.IsNullOrEmpty(m_randomedData.m_strAppURL))
        {
            return;
        }

        //-------------
        // ATTENTION_5
        // Check if there is any need to replace in-use promo with new really download promo.
        // If anything that should be if in-use changed - re-creating prefab is necessary.
        // Checking if both have equal non-mini image iurl. If they are equal, we assume that nothing has changed.
        //-------------
        if (m_dataInUse != null && m_dataInUse.m_strImageURL == m_randomedData.m_strImageURL)
        {
            //-------------
            // ATTENTION_6
            // If non-mini urls are equal, also check mini url. If they are equal, we could say that nothing has changed.
            //-------------
            if (m_dataInUse.m_strMiniImageURL == m_randomedData.m_strMiniImageURL || !m_bCrossPromoMiniEnabled)
            {
                return;
            }
        }

        //-------------
        // Here we download all necessary things and set start state to cross promo.
        //-------------
        TryDownload();
    }

    /// <summary>
    /// Try to download both images.
    /// </summary>
    private void TryDownload()
    {
        StopAllCoroutines();

        //-------------
        // First, try to get and check if non-mini image is already persistently stored and saved.
        // We can get them once only and from persistent memory after downloading.
        //-------------
        if(IsCrossPromoSaved(RemoveSpecialCharacters(m_randomedData.m_strBundleID + m_randomedData.m_strImageURL)))
        {
            //-------------
            // Image is saved. Try getting it from persistent memory.
            //-------------

            Texture2D texture = Load(RemoveSpecialCharacters(m_randomedData.m_strBundleID + m_randomedData.m_strImageURL));

            //-------------
            //If there is no texture, make an attempt of re-download (it would be saved under the same name again). There must be some corrupt data or something related with memory.
            //-------------
            if (texture == null)
            {
                Debug.Log("Unable to open cross promo image. Downloading...");

                //-------------
                // Reset saved flag, because there is in fact no such image. It will be invalid on next request, so - reset saved flag.
                // After downloading it will be set again.
                //-------------
                SetCrossPromoSavedNoMore(RemoveSpecialCharacters(m_randomedData.m_strBundleID + m_randomedData.m_strImageURL));

                StartCoroutine(DownloadAndCacheImages(m_randomedData.m_strImageURL, m_randomedData.m_strBundleID, false));
            }
            else
            {
                //-------------
                // Simple setup that handles __Texture2D__ to __Sprite__ conversion and collects state when all necessary data is ready.
                //-------------
                SetupSprite(TextureToSprite(texture), false);
            }
        }
        else
        {
            //-------------
            // Image is not saved. Download, cache and set up a prefab.
            //-------------
            StartCoroutine(DownloadAndCacheImages(m_randomedData.m_strImageURL, m_randomedData.m_strBundleID, false));
        }


        if (m_bCrossPromoMiniEnabled)
        {
            //-------------
            // Here is the same, but to avoid duplication, i just change the sprite name, actions and mini data flags.
            //-------------

            if (IsCrossPromoSaved(RemoveSpecialCharacters(m_randomedData.m_strBundleID + m_randomedData.m_strMiniImageURL)))
            {
                Texture2D texture = Load(RemoveSpecialCharacters(m_randomedData.m_strBundleID + m_randomedData.m_strMiniImageURL));
                if (texture == null)
                {
                    Debug.Log("Unable to open cross promo image. Downloading...");
                    SetCrossPromoSavedNoMore(RemoveSpecialCharacters(m_randomedData.m_strBundleID + m_randomedData.m_strMiniImageURL));

                    StartCoroutine(DownloadAndCacheImages(m_randomedData.m_strMiniImageURL, m_randomedData.m_strBundleID, true));
                }
                else
                {
                    SetupSprite(TextureToSprite(texture), true);
                }
            }
            else
            {
                StartCoroutine(DownloadAndCacheImages(m_randomedData.m_strMiniImageURL, m_randomedData.m_strBundleID, true));
            }
        }
    }

    /// <summary>
    /// Set sprite to mini or non-mini image and check if everything is ready to show promo.
    /// </summary>
    /// <param name="sprite">Downloaded Sprite.</param>
    /// <param name="mini">Is it a mini sprite or not.</param>
    private void SetupSprite(Sprite sprite, bool mini)
    {
        Debug.Log("Cross promo data downloaded (mini : " + mini + ")");
        //-------------
        // Sets mini or non-mini data and checks if everything is ready.
        // The in use variable would be updated/overriden after all necessary data is ready.
        //-------------
        if (!mini)
        {
            m_randomedData.m_sprite = sprite;
        }
        else
        {
            m_randomedData.m_miniSprite = sprite;
        }

        if (m_randomedData.m_sprite != null)
        {
            if (m_randomedData.m_miniSprite != null || !m_bCrossPromoMiniEnabled)
            {
                // Use the data.
                Debug.Log("Cross promo data READY");
                m_dataInUse = m_randomedData;
                m_randomedData = null;
                m_bIsReady = true;
            }
        }
    }

    /// <summary>
    /// If for any reason, we should not use the randomized data.
    /// </summary>
    private void RejectNewData()
    {
        m_randomedData = null;
    }

    /// <summary>
    /// Download the image and automatically cache it when result is received.
    /// </summary>
    /// <param name="url">Image url.</param>
    /// <param name="bundleID">Bundle id of the promoted app.</param>
    /// <param name="mini">Mini version of image or not.</param>
    /// <returns></returns>
    IEnumerator DownloadAndCacheImages(string url, string bundleID, bool mini)
    {
        if (!string.IsNullOrEmpty(url))
        {
            Debug.Log("Downloading cross promo image.");

            WWW www = new WWW(url);

            while (!www.isDone)
            {
                yield return null;
            }

            Texture2D texture = null;

            if (string.IsNullOrEmpty(www.error))
            {
                texture = new Texture2D(4, 4, TextureFormat.RGB24, false);
                www.LoadImageIntoTexture(texture);
                texture.filterMode = FilterMode.Bilinear;

                SaveTexture(texture, RemoveSpecialCharacters(bundleID + url));
                SetCrossPromoSaved(RemoveSpecialCharacters(bundleID + url));
            }
            else
            {
                Debug.LogError("URL error, aborting." + www.error);
                yield break;
            }

            SetupSprite(TextureToSprite(texture), mini);

        }
        else
        {
            Debug.LogError("Incorrect cross promo image url: " + url);
        }
    }

    /// <summary>
    /// Just handles texture to sprite conversion.
    /// </summary>
    /// <param name="texture">Texture2D (downloaded from url).</param>
    /// <returns>Sprite for imate (used in image class image.sprite).</returns>
    private static Sprite TextureToSprite(Texture2D texture)
    {
        Rect rect = new Rect(0, 0, texture.width, texture.height);
        Vector2 pivot = new Vector2(0.5F, 0.5F);

        return Sprite.Create(texture, rect, pivot);
    }

/// <summary>
/// Caches a given texture to persistent storage under a given file name.
/// </summary>
/// <param name="texture">Texture image to be cached.</param>
/// <param name="fileName">File name under which texture will be cached.</param>
private static void SaveTexture(Texture2D texture, string fileName)
    {
        Debug.Log("Caching cross promo image with following fileName: " + fileName + ".jpg");

        byte[] textureBytes = texture.EncodeToPNG();

        var file = File.Open(Application.persistentDataPath + "/" + fileName + ".jpg", FileMode.Create, FileAccess.Write);
        var binary = new BinaryWriter(file);
        binary.Write(textureBytes);
        file.Close();

        return;
    }

    /// <summary>
    /// Load image from device storage.
    /// </summary>
    /// <param name="fileName">File name. It would be added only into Application.persistentDataPath folder with .jpg extension.</param>
    /// <returns>Texture2D with loaded image inside. Null if there is no such image.</returns>
    private static Texture2D Load(string fileName)
    {
        Debug.Log("Loading cross promo image from cache with following fileName: " + fileName + ".jpg");

        Texture2D texture = new Texture2D(4, 4, TextureFormat.RGB24, false);

        if (!File.Exists(Application.persistentDataPath + "/" + fileName + ".jpg"))
        {
            return null;
        }

        var file = new FileStream(Application.persistentDataPath + "/" + fileName + ".jpg", FileMode.OpenOrCreate, FileAccess.Read);
        byte[] textureBytes = new byte[file.Length];
        file.Read(textureBytes, 0, (int)file.Length);
        bool bLoaded = texture.LoadImage(textureBytes);
        file.Close();
        if (!bLoaded)
        {
            return null;
        }

        texture.filterMode = FilterMode.Bilinear;

        return texture;
    }

    /// <summary>
    /// Getter for cross promo image saved state.
    /// </summary>
    /// <param name="fileName">Saved image key.</param>
    public bool IsCrossPromoSaved(string fileName)
    {
        return PlayerPrefs.GetInt(fileName, 0) == 1;
    }

    /// <summary>
    /// Setter for cross promo image saved state.
    /// </summary>
    /// <param name="fileName">Saved image key.</param>
    public void SetCrossPromoSaved(string fileName)
    {
        PlayerPrefs.SetInt(fileName, 1);
    }

    /// <summary>
    /// Resets cross promo image saved state.
    /// </summary>
    /// <param name="fileName">Saved image key.</param>
    public void SetCrossPromoSavedNoMore(string fileName)
    {
        PlayerPrefs.SetInt(fileName, 0);
    }

    /// <summary>
    /// Getter for cross promo ready state.
    /// </summary>
    public static bool isDataReady
    {
        get
        {
            return Instance.isReady;
        }
    }

    /// <summary>
    /// Getter for mini cross promo state.
    /// </summary>
    public static bool isCrossPromoMiniEnabled
    {
        get
        {
            return Instance.m_bCrossPromoMiniEnabled;
        }
    }

    /// <summary>
    /// Getter for current cross promo data used for show.
    /// </summary>
    public static RemoteSingleCrossPromoData currentData
    {
        get
        {
            return Instance.data;
        }
    }
}
