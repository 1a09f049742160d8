/*
 * Static store for the game's saved state: scores, progress, bought items, available parts,
 * options and the language texts, each held in one static field. LoadData fills every field at
 * once, and the lazy property getters call it whenever their field is still null, so the first
 * read of any of them loads everything. Scores, last level, items and parts are saved as XML
 * encrypted through GameCryptography; options, loaded scenes and the already-done list are plain
 * XML; the word dictionary comes from Resources. Every load and save holds one shared reentrant
 * lock, and file paths come from PersistentDataPath joined by PathCombine for each platform.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections.Generic;
using TelleVia.Data;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

public static class GameData {
		
	#region Constants
	private const bool onlyOpenFile = false; 			//Gera arquivo aberto para facilitar o debug
    private const string EXTENSION_FILE_CRYPT = ".dat";
    private const string EXTENSION_FILE_OPEN_TEST = ".xml";
	#endregion
	
	/// <summary>
	/// Single monitor guarding every load and save below; Monitor is reentrant, so a thread that
	/// already holds it can call LoadData or a Save method again without blocking itself.
	/// </summary>
	private static object _objLock = new object();
	
	#region ObjLock
	/// <summary>
	/// Each Lock must be paired with an Unlock on the same thread, as the load and save methods do
	/// through try/finally; Monitor.Exit from a thread that does not own the monitor throws
	/// SynchronizationLockException.
	/// </summary>
	public static void Lock() {
		System.Threading.Monitor.Enter(_objLock);
	}
	
	public static void Unlock() {
		System.Threading.Monitor.Exit(_objLock);
	}
	#endregion

	#region Betatest operations
	/// <summary>
	/// Recomputed on every LoadData: true only when tester.txt exists in PersistentDataPath; if the
	/// check throws, the previous value stays.
	/// </summary>
	public static bool isBetaTester = false;
	private static void checkIsBetaTester() {
		string chk = "tester.txt";
		try {
			isBetaTester = FileExists(chk);
		} catch (Exception) {

		}
	}
	
	/// <summary>
	/// Looks the name up under PersistentDataPath through PathCombine; any exception, such as an
	/// invalid path, is reported as false instead of being thrown.
	/// </summary>
	public static bool FileExists(string fileName) {
		try {
			string path = PathCombine(PersistentDataPath, fileName);
			bool existe = System.IO.File.Exists(path);
			return existe;
		} catch (Exception) {
			return false;
		}
	}
	#endregion
	
	#region Data Atributes
	/// <summary>
	/// Each field stays null until LoadData fills it; the Save methods skip a null field, so saving
	/// before any load writes nothing and leaves the file as it was.
	/// </summary>
	private static PlayerScore _playerScore = null;
	private static PartsAvaiable _partsAvaiable = null;
	private static GameOptions _playerOptions = null;
	private static GameWords _gameWords = null;
	private static SceneLoaded _sceneLoaded = null;
	private static LastLevel _lastLevel = null;
	private static AlreadyDone _alreadyDone = null;
	private static PlayerItems _playerItems = null;
	private static PlayerScore2P _playerScore2P = null;
    private static PlayerScoreExtra _playerScoreExtra = null;
	/// <summary>
	/// The same PartsAvaiable type backs three modules, each with its own field and its own file.
	/// </summary>
	private static PartsAvaiable _partsAvaiable2P = null;
    private static PartsAvaiable _partsAvaiableExtra = null;
	private static LevelScoreTemp _levelScoreTemp = null;

	/// <summary>
	/// Every lazy getter below works the same way: a null field triggers LoadData, which reloads
	/// all files, not only this one. If LoadData fails it records the error and calls
	/// Application.Quit without throwing, so the getter still returns the field, which may be null.
	/// </summary>
	public static GameOptions PlayerOptions {
		get {
			if(_playerOptions == null) {
				LoadData();
			}
			return _playerOptions;
		}
	}

    /// <summary>
    /// Maps a module to its score object; any module other than SinglePlayer, TwoPlayers or Extra
    /// throws UnityException, whereas SavePlayerScore(GameModule) simply does nothing for such a
    /// module.
    /// </summary>
    public static PlayerScore playerScoreFor(GameModule module) {
        switch(module) {
            case GameModule.SinglePlayer: return playerScore;
            case GameModule.TwoPlayers: return playerScore2P;
            case GameModule.Extra: return playerScoreExtra;
            default: throw new UnityException("Nao encontrou a pontuaçao para o modulo indicado");
        }
    }
	private static PlayerScore playerScore {
		get {
			if(_playerScore == null) {
				LoadData();
			}
			return _playerScore;
		}
	}

	public static LastLevel lastLevel {
		get {
			if(_lastLevel == null) {
				LoadData();
			}
			return _lastLevel;
		}
	}
	
	private static PlayerScore2P playerScore2P {
		get {
			if(_playerScore2P == null) {
				LoadData();
			}
			return _playerScore2P;
		}
	}
	
	private static PlayerScoreExtra playerScoreExtra {
		get {
			if(_playerScoreExtra == null) {
				LoadData();
			}
			return _playerScoreExtra;
		}
	}

    /// <summary>
    /// Named like its type: in ClearLevelScoreTemp the first LevelScoreTemp is the type and the
    /// second is this property.
    /// </summary>
    public static LevelScoreTemp LevelScoreTemp {
        get {
            if(_levelScoreTemp == null) {
                LoadData();
            }
            return _levelScoreTemp;
        }
    }

	public static PlayerItems playerItems {
		get {
			if(_playerItems == null) {
				LoadData();
			}
			return _playerItems;
		}
	}

    /// <summary>
    /// Same mapping as playerScoreFor, but for the three PartsAvaiable sets; an unlisted module
    /// throws UnityException.
    /// </summary>
    public static PartsAvaiable partsAvaiableFor(GameModule module) {
        switch(module) {
            case GameModule.SinglePlayer: return partsAvaiable;
            case GameModule.TwoPlayers: return partsAvaiable2P;
            case GameModule.Extra: return partsAvaiableExtra;
            default: throw new UnityException("Nao encontrou as PEÇAS disponiveis para o modulo indicado");
        }
    }
	private static PartsAvaiable partsAvaiable {
		get {
			if(_partsAvaiable == null) {
				LoadData();
			}
			return _partsAvaiable;
		}
	}
	
	private static PartsAvaiable partsAvaiable2P {
		get {
			if(_partsAvaiable2P == null) {
				LoadData();
			}
			return _partsAvaiable2P;
		}
	}

    private static PartsAvaiable partsAvaiableExtra {
        get {
            if(_partsAvaiableExtra == null) {
                LoadData();
            }
            return _partsAvaiableExtra;
        }
    }

	public static SceneLoaded sceneLoaded {
		get {
			if(_sceneLoaded == null) {
				LoadData();
			}
			return _sceneLoaded;
		}
	}
	
	public static AlreadyDone alreadyDone {
		get {
			if(_alreadyDone == null) {
				LoadData();
			}
			return _alreadyDone;
		}
	}
	
	public static GameWords Words {
		get {
			if(_gameWords == null) {
				LoadData();
			}			
			return _gameWords;
		}
	}
	#endregion
	
	
	

	/// <summary>
	/// Deletes the named file under PersistentDataPath if it is there; a missing file is only
	/// logged, and any exception is logged and swallowed, so Load can go on with default data.
	/// </summary>
	private static void EraseFile(string fileName) {
		try {
			Debug.Log("APAGANDO O ARQUIVO: " + fileName);
			string path = PathCombine(PersistentDataPath, fileName);
			Debug.Log("APAGANDO O ARQUIVO(caminho): " + path);
			
			if(System.IO.File.Exists(path)) {
				Debug.Log("Arquivo encontrado: " + fileName);
				File.Delete (path);
				Debug.Log("Arquivo excluido: " + fileName);
			}else {
				Debug.Log("Arquivo NAO encontrado: " + fileName);
			}
			
		}
		catch(Exception e) {
			Debug.Log("ERRO ao tentar remover o arquivo : " + e.Message);
		}		
	}
	
	#region Loading data
	/// <summary>
	/// Load all data from files. (if exists) or create a new one.
	/// </summary>
	public static void LoadData() {
		GameData.Tracer.Write("GameData.LoadData()");
		GameData.Tracer.Write("GameData.LoadData() PersistentDataPath = [" + PersistentDataPath + "]");
		// The beta-tester check runs before the lock is taken; it only tests whether a file
		// exists.
		checkIsBetaTester();
		// Held for the whole load and released in finally, so a Save on another thread waits until
		// every field has been filled.
		Lock();
		try {
			//Dados de usuario
			//------------------			
			GameData.Tracer.Write("GameData.LoadData() Loading PlayerScore...");
            // Each LoadDecrypt fills its field even when the file is missing or cannot be
            // decrypted, using a new default object; only read, XML or re-save failures throw, and
            // they arrive as GameFileException.
            LoadDecrypt <PlayerScore> (out _playerScore, "wof_playerscore.dat");
			GameData.Tracer.Write("GameData.LoadData() Loading PlayerScore2P...");
            LoadDecrypt <PlayerScore2P> (out _playerScore2P, "wof_playerscore_2P.dat");
			GameData.Tracer.Write("GameData.LoadData() Loading PlayerScoreExtra...");
            LoadDecrypt <PlayerScoreExtra> (out _playerScoreExtra, "wof_playerscore_extra.dat");
			GameData.Tracer.Write("GameData.LoadData() Loading LevelScoreTemp...");
			LoadDecrypt <LevelScoreTemp> (out _levelScoreTemp, "wof_levelScoreTemp.dat");
			GameData.Tracer.Write("GameData.LoadData() Loading LastLevel...");
            LoadDecrypt <LastLevel> (out _lastLevel, "wof_lastlevel.dat");
			GameData.Tracer.Write("GameData.LoadData() Loading PlayerItems...");
            LoadDecrypt <PlayerItems> (out _playerItems, "wof_playerstore.dat");

			GameData.Tracer.Write("GameData.LoadData() Loading PlayerItems (checking security)...");
			// Runs right after PlayerItems is read and before its AfterLoad, so a collection
			// stamped with another device ID is cleared, restamped and saved before any use.
			CheckDataSecurity <PlayerItems> (_playerItems);


	        //Dados de jogo (menu, option, etc)
	        //---------------------------------
			GameData.Tracer.Write("GameData.LoadData() Loading PlayerOptions...");
	        // Options are plain XML; passing true means a corrupt file is deleted and replaced by
	        // defaults instead of aborting the whole load.
	        Load <GameOptions> (out _playerOptions, "wof_data_options.xml", true);

            // On mobile the joystick is forced to the two-hand touch layout on every load,
            // whatever the saved file holds; the change reaches the file only when
            // SavePlayerOptions runs.
            if (Application.isMobilePlatform) {
            	GameData.Tracer.Write("GameData.LoadData() MobilePlatform detected. Setting apropriated Joystick..");
                _playerOptions.joystick.SetJoystickID(JoystickID.JOYSTICK_1_TouchScreen_TwoHands);
            }
			GameData.Tracer.Write("GameData.LoadData() Loading PartsAvaiable(1P)...");
            LoadDecrypt <PartsAvaiable> (out _partsAvaiable, "wof_avaiableParts.dat");
			GameData.Tracer.Write("GameData.LoadData() Loading PartsAvaiable(2P)...");
            LoadDecrypt <PartsAvaiable> (out _partsAvaiable2P, "wof_avaiableParts_2P.dat");
			GameData.Tracer.Write("GameData.LoadData() Loading PartsAvaiable(Extra)...");
            LoadDecrypt <PartsAvaiable> (out _partsAvaiableExtra, "wof_avaiableParts_extra.dat");
			GameData.Tracer.Write("GameData.LoadData() Loading SceneLoaded...");
	        Load <SceneLoaded> (out _sceneLoaded, "wof_data_sceneloaded.xml", true);
			GameData.Tracer.Write("GameData.LoadData() Loading AlreadyDone...");
	        Load <AlreadyDone> (out _alreadyDone, "wof_alreadyDone.xml", true);
			
	        //Dados de "engine" do sistema
	        //-----------------------------
			GameData.Tracer.Write("GameData.LoadData() Loading WordsDictionary...");
	        // Must come before the AfterLoad calls, which use _gameWords.
	        LoadWordsDictionary();

			//Chamada pos carga de dados
	        //---------------------------
			GameData.Tracer.Write("GameData.LoadData() AfterLoad functions...");
	        // AfterLoad hooks run only after every field has been filled. _gameWords.AfterLoad
	        // already ran inside LoadWordsDictionary, so it runs a second time here; if no
	        // dictionary resource was ever found, _gameWords may be null and this call throws into
	        // the generic catch below.
	        _gameWords.AfterLoad();
	        _partsAvaiable.AfterLoad();			
			_partsAvaiable2P.AfterLoad();
			_partsAvaiableExtra.AfterLoad();
	        _sceneLoaded.AfterLoad();
	        _alreadyDone.AfterLoad();
            _playerItems.AfterLoad();
			// Becomes true only when every step above completed without an exception.
			_isLoaded = true;
			GameData.Tracer.Write("GameData.LoadData() Concluido");
	        return;
		}
		catch(GameFileException fileException) {
			_isLoaded = false;
			GameData.Tracer.Write("GameData.LoadData() Erro: Arquivo["+fileException.FileName + "]: " + fileException.Message);
			GameFlags.currentError = fileException.Message;
			Application.Quit();
		}
		catch(Exception e) {
			_isLoaded = false;
			GameData.Tracer.Write("GameData.LoadData() ERRO: " + e.Message);			
			GameFlags.currentError = e.Message;
			Application.Quit();
		}finally {
			Unlock();
		}
	}
	#endregion

	
	#region Saving data
    public static bool isLoaded { get { return _isLoaded; } }
	private static bool _isLoaded = false;


    /// <summary>
    /// Save PlayerScore for the specific module
    /// </summary>
    public static void SavePlayerScore(GameModule module) {
        switch(module) {
            case GameModule.SinglePlayer: SavePlayerScore();break;
            case GameModule.TwoPlayers: SavePlayerScore2P();break;
            case GameModule.Extra: SavePlayerScoreExtra();break;
        }
    }
    
    /// <summary>
	/// Save the PlayerScore data.
	/// </summary>
	public static void SavePlayerScore() {
		Debug.Log("SavePlayerScore() ...");
		Lock();
		try {
			// A null field means the data was never loaded, so nothing is written and the file
			// keeps its contents.
			if(_playerScore != null) {
	            SaveEncrypt <PlayerScore> (_playerScore, "wof_playerscore.dat");
			}
		}
		finally {
			Unlock();
		}
		Debug.Log("SavePlayerScore() Concluido");
	}
	
	public static void SavePlayerScore2P() {
		Debug.Log("SavePlayerScore2P() ...");
		Lock();
		try {
			if(_playerScore2P != null) {
	            SaveEncrypt <PlayerScore2P> (_playerScore2P, "wof_playerscore_2P.dat");
			}
		}
		finally {
			Unlock();
		}
		Debug.Log("SavePlayerScore2P() concluido");
	}

	public static void SavePlayerScoreExtra() {
		Debug.Log("SavePlayerScoreExtra() ...");
		Lock();
		try {
			if(_playerScoreExtra != null) {
                SaveEncrypt <PlayerScoreExtra> (_playerScoreExtra, "wof_playerscore_extra.dat");
			}
		}
		finally {
			Unlock();
		}
		Debug.Log("SavePlayerScoreExtra() concluido");
	}

	public static void SaveLevelScoreTemp() {
		Debug.Log("SaveLevelScoreTemp() ...");
		Lock();
		try {
			if(_levelScoreTemp != null) {
                SaveEncrypt<LevelScoreTemp>(_levelScoreTemp, "wof_levelScoreTemp.dat");
			}
		}
		finally {
			Unlock();
		}
		Debug.Log("SaveLevelScoreTemp() Concluido");
	}
    /// <summary>
    /// Reads through the lazy getter so a load happens first if needed, empties the key, level info
    /// and scores, then writes the emptied state to disk.
    /// </summary>
    public static void ClearLevelScoreTemp() {
        LevelScoreTemp temp = LevelScoreTemp;
        temp.Clear();
        SaveLevelScoreTemp();
    }

	public static void SaveLastLevel() {
		Debug.Log("SaveLastLevel()...");
		Lock();
		try {
			if(_lastLevel != null) {
	            SaveEncrypt <LastLevel> (_lastLevel, "wof_lastlevel.dat");
			}
		}
		finally {
			Unlock();
		}
		Debug.Log("SaveLastLevel() concluido");
	}
	
	/// <summary>
	/// Save the player store (itens comprados)
	/// </summary>
	public static void SavePlayerItems() {
		Debug.Log("SavePlayerItems() ...");
		Lock();
		try {
			if(_playerItems != null) {
                // BeforeSave runs inside the lock immediately before serialization, so whatever it
                // prepares is exactly what gets written.
                _playerItems.BeforeSave();
                SaveEncrypt <PlayerItems> (_playerItems, "wof_playerstore.dat");
			}
		}
		finally {
			Unlock();
		}
		Debug.Log("SavePlayerItems() concluido");
	}
	
	/// <summary>
	/// Saves the player options
	/// </summary>
	public static void SavePlayerOptions() {
		Debug.Log("SavePlayerOptions() ...");
		Lock();
		try {
			if(_playerOptions != null) {
	            // Options go through _Save as plain XML, not through the encrypted path.
	            _Save <GameOptions> (_playerOptions, "wof_data_options.xml");
			}
		}
		finally {
			Unlock();
		}
		Debug.Log("SavePlayerOptions() concluido");
	}	
	
    /// <summary>
    /// Dispatches to the per-module save; a module not named in the switch saves nothing.
    /// </summary>
    public static void SavePartsAvaiable(GameModule module) {
        switch(module) {
            case GameModule.SinglePlayer: SavePartsAvaiable();break;
            case GameModule.TwoPlayers: SavePartsAvaiable2P();break;
            case GameModule.Extra: SavePartsAvaiableExtra();break;
        }
    }
	/// <summary>
	/// Save the PartsAvaiable data.
	/// </summary>
	public static void SavePartsAvaiable() {
		Debug.Log("SavePartsAvaiable() ...");
		Lock();
		try {
			if(_partsAvaiable != null) {
				_partsAvaiable.BeforeSave();
	            SaveEncrypt <PartsAvaiable> (_partsAvaiable, "wof_avaiableParts.dat");
			}
		}
		finally {
			Unlock();
		}
		Debug.Log("SavePartsAvaiable() concluido");
	}
	
	public static void SavePartsAvaiable2P() {
		Debug.Log("SavePartsAvaiable2P() ...");
		Lock();
		try {
			if(_partsAvaiable2P != null) {
				_partsAvaiable2P.BeforeSave();
	            SaveEncrypt <PartsAvaiable> (_partsAvaiable2P, "wof_avaiableParts_2P.dat");
			}
		}
		finally {
			Unlock();
		}
		Debug.Log("SavePartsAvaiable2P() concluido");
	}

	public static void SavePartsAvaiableExtra() {
		Debug.Log("SavePartsAvaiableExtra() ...");
		Lock();
		try {
			if(_partsAvaiableExtra != null) {
				_partsAvaiableExtra.BeforeSave();
	            SaveEncrypt <PartsAvaiable> (_partsAvaiableExtra, "wof_avaiableParts_extra.dat");
			}
		}
		finally {
			Unlock();
		}
		Debug.Log("SavePartsAvaiableExtra() concluido");
	}
	#endregion

	#region Reset/Initial methods
	/// <summary>
	/// Marked obsolete with the error flag set to true, so any call to this method fails to
	/// compile.
	/// </summary>
	[Obsolete("Por segurança deixei obsoleto", true)]
	public static void ResetPlayerScore(int chapterID) {
		Lock();
		try {
			// LoadData takes the same lock again, which Monitor allows because this thread already
			// holds it.
			if(!isLoaded) {
				LoadData();
			}
			//Zerando cada uma para permitir o recurso de calulo de % por moddule
			ChapterInfo info = playerScore.getChapterInfo(chapterID);
			info.ClearPoints();
			SavePlayerScore();
		}
		finally {
			Unlock();
		}
	}
	#endregion
	
	#region Save & Load auxiliar methods
   	/// <summary>
	/// Saves the scene loaded data.
	/// </summary>
	public static void SaveSceneLoaded() {
		Debug.Log("SaveSceneLoaded() ...");
		Lock();
		try {
			if(_sceneLoaded != null) {
				_sceneLoaded.BeforeSave();
	            _Save <SceneLoaded> (_sceneLoaded, "wof_data_sceneloaded.xml");
			}
		}
		finally {
			Unlock();
		}
		Debug.Log("SaveSceneLoaded() concluido");
	}
	/// <summary>
	/// Saves the already considered list.
	/// </summary>
	public static void SaveAlreadyList() {
		Debug.Log("SaveAlreadyList() ...");
		Lock();
		try {
			if(_alreadyDone != null) {
				_alreadyDone.BeforeSave();
	            _Save <AlreadyDone> (_alreadyDone, "wof_alreadyDone.xml");
			}
		}
		finally {
			Unlock();
		}
		Debug.Log("SaveSceneLoaded() concluido");
	}
	#endregion
	
	#region Serialization methods
	/// <summary>
	/// Loads the words dictionary.
	/// </summary>
	private static void LoadWordsDictionary() {
		// Tries the language-specific text asset under the Resources folder Text/, then the
		// default asset; if neither exists, _gameWords is left as it was.
		Debug.Log("GameData.LoadWordsDictionary() ...");
        try {           
            //Tenta carregar a tradução da aplicacao de acordo com o idioma
	    	TextAsset xmlWords = LoadFromResources<TextAsset> (GameWords.GetPrefabFileName(), "Text/");
            //Tenta carregar a tradução default (ingles) (caso não tenha nada no idioma solicitado)
	        if(xmlWords == null) {
		        xmlWords = LoadFromResources<TextAsset> (GameWords.GetDefaultPrefabFileName(), "Text/");
	        }
            //Verifica se carregou o prefab e então parseia o xml
            if (null != xmlWords) {
                // ParseXML never throws: malformed XML yields an empty GameWords, which still gets
                // its AfterLoad.
                ParseXML<GameWords>(out _gameWords, xmlWords.text);
                if (!ReferenceEquals(_gameWords, null)) {
                    _gameWords.AfterLoad();
                }
            }
        }
	    catch(Exception e) {
	    	Debug.Log("GameData.LoadWordsDictionary() ERRO abaixo");
	    	Debug.Log(e.Message);		
	        // An empty dictionary is installed before rethrowing, so LoadData's catch receives the
	        // exception while _gameWords is no longer null.
	        _gameWords = new GameWords();
			throw e;
		}

		Debug.Log("GameData.LoadWordsDictionary() concluido");
	}


	/// <summary>
	/// Loads from resources.
	/// </summary>
	/// <returns>The from resources.</returns>
	/// <param name="fileName">File name.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	private static T LoadFromResources<T>(string fileName) where T : UnityEngine.Object {
		return LoadFromResources<T>(fileName, null);
	}

    /// <summary>
    /// relativePath is prepended exactly as given, so it must end with a slash: "Text/" and a name
    /// N give "Text/N"; a null or empty path uses the name alone. Resources.Load returns null when
    /// nothing matches, and the cast passes that null on.
    /// </summary>
    private static T LoadFromResources<T> (string fileName, string relativePath) where T : UnityEngine.Object {
		string fullFileName = null;
		if(!string.IsNullOrEmpty(relativePath)) {
			fullFileName = relativePath + fileName;
		}
		else {
			fullFileName = fileName;
		}
		
        return (T)Resources.Load(fullFileName, typeof(T));
    }
	
	/// <summary>
	/// Parses the XM.
	/// </summary>
	/// <param name="result">Result.</param>
	/// <param name="xmlText">Xml text.</param>
	/// <typeparam name="T">Data Tye</typeparam>
	private static void ParseXML<T>(out T result, string xmlText) where T : new() {
		try {
			XmlSerializer serializer = new XmlSerializer(typeof(T)); 
			MemoryStream memoryStream = new MemoryStream();
			StreamWriter streamWriter = new StreamWriter(memoryStream);
			streamWriter.Write(xmlText);
			streamWriter.Flush();
			// Rewinding is required: after Flush the stream sits at its end, and deserializing
			// from there would find no XML.
			memoryStream.Position = 0;
			result = (T) serializer.Deserialize(memoryStream);
			streamWriter.Close();
			memoryStream.Close();
			streamWriter.Dispose();			
			memoryStream.Dispose();
			streamWriter = null;
			memoryStream = null;
		}
		catch(Exception) {
			result = (T) new T();
		}		
	}
	
	
	/// <summary>
	/// Load a Data file
	/// </summary>
	/// <param name="data">Data object with data</param>
	/// <param name="fileName">File name (with extension)</param>
	/// <param name="inErrorReturnNew">If set to <c>true</c> in error return new.</param>
	/// <typeparam name="T">Object Type</typeparam>
	private static void Load<T>(out T data, string fileName, bool inErrorReturnNew = false) where T : new() {
		try {
			_Load <T> (out data, fileName, PersistentDataPath);
		}
		catch(Exception e) {
			if(inErrorReturnNew) {
				Debug.LogFormat("REMOVENDO O ARQUIVO {0}", fileName);
				EraseFile(fileName);
				data = new T();
				Debug.LogFormat("Dados default para o Type: {0}", data.ToString());
			}
			else {
				throw new GameFileException(e.Message, fileName);
			}
		}
	}

#region Operacoes de Files
    /// <summary>
    /// Checa se os dados de segurança batem com o DeviceID deste device
    /// </summary>
    private static void CheckDataSecurity <DataType> (IDataSecurityProperties dataObject) where DataType : IDataSecurityProperties{
        try {
			if(!IDataSecurityPropertiesRules.IsUniqueDeviceIDValid(dataObject)) {
				Tracer.Write(String.Format("[GameData].[CheckDataSecurity] Colecao [{0}] com [DeviceID] diferente do esperado. Resetando a colecao!", dataObject.FileName));
				dataObject.ClearData();
				IDataSecurityPropertiesRules.SetCorrectDeviceID(dataObject);
				string dataPath = PathCombine(PersistentDataPath, dataObject.FileName);
				if(System.IO.File.Exists(dataPath)) {
					Tracer.Write(String.Format("[GameData].[CheckDataSecurity] Colecao [{0}] Arquivo existente sendo regravado!", dataObject.FileName));
				}
				else {
					Tracer.Write(String.Format("[GameData].[CheckDataSecurity] Colecao [{0}] Criando um arquivo valido para esta colecao!", dataObject.FileName));
				}
	            SaveEncrypt <DataType> (dataObject, dataObject.FileName);
			}		
        }
	    catch(Exception e) {
		    throw new GameFileException("Erro na verificacao de seguranca CheckDataSecurity(" + e.Message + ")", dataObject.FileName);
	    }
    }

	/// <summary>
	/// Brings the data from persistant storage file and fill in a new object
	/// </summary>
	/// <param name="data">Data object with data</param>
	/// <param name="fileName">File name (with extension)</param>
	/// <param name="customPath">Custom path.</param>
	/// <typeparam name="T">Object Type</typeparam>
	private static void _Load<T>(out T data, string fileName, string customPath) where T : new() {
		try {
			string filePath = PathCombine(customPath, fileName);
			if(System.IO.File.Exists(filePath)) {
				XmlSerializer serializer = new XmlSerializer(typeof(T)); 
				FileStream fileStream = new FileStream(filePath, FileMode.Open);
				data = (T)serializer.Deserialize(fileStream);
				fileStream.Close();
				fileStream.Dispose();
			}else {
				data = new T();
			}
		}
		catch(Exception e) {
			Debug.LogFormat("ERRO AO ABRIR O ARQUIVO {0}", fileName);
			Debug.LogFormat(e.Message);
			throw e;
		}
	}

	private static string GetOpenFileNameFor(string encryptedFileName) {
		return encryptedFileName.Replace(EXTENSION_FILE_CRYPT, EXTENSION_FILE_OPEN_TEST);
	}

	/// <summary>
	/// Load the Encrypted file to a new class
	/// </summary>
	/// <param name="data">Data object with data</param>
	/// <param name="fileName">File name (with extension) contains Encrypted XML</param>
	/// <typeparam name="T">Object Type</typeparam>
	private static void LoadDecrypt <T> (out T data, string fileName) where T : new() {
		try {
			_LoadDecrypt <T> (out data, fileName, PersistentDataPath);
			if(GameCryptography.mustSaveAgain) {
				GameData.Tracer.Write("LoadDecrypt ["+fileName+"] Foi aberto com chave antiga. Salvando o arquivo com a nova chave...");
				_SaveEncrypt <T> (data, fileName, PersistentDataPath);
				GameData.Tracer.Write("LoadDecrypt ["+fileName+"] Atualizado OK");
				GameCryptography.mustSaveAgain = false;
			}
		}
		catch(Exception e) {
			throw new GameFileException(e.Message, fileName);
		}
	}

	/// <summary>
	/// Load the Encrypted file to a new class
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="fileName">File name.</param>
	/// <param name="customPath">Custom path.</param>
	/// <typeparam name="T">Object Type</typeparam>
	private static void _LoadDecrypt <T> (out T data, string fileName, string customPath) where T : new() {
		try {
			Debug.LogFormat("Carregando arquivo (encrypt): {0}", fileName);
			string filePath = PathCombine(customPath, fileName);
			Debug.LogFormat("  Caminho do arquivo : {0}", filePath);
			if(System.IO.File.Exists(filePath)) {
				Debug.LogFormat (" (Arquivo encontrado)");
				byte[] fileBytes = null;
				FileStream fileStream = new FileStream(filePath, FileMode.Open);
				long size = fileStream.Length;
				fileBytes = new byte[size];
				// The length is cast to int and read in a single call into a buffer of exactly
				// that size.
				fileStream.Read(fileBytes, 0, (int)size);
				fileStream.Close();
				fileStream.Dispose();

				byte[] datanew = null;
				string dataclear = null;
				try {
					dataclear = GameCryptography.Decrypt(fileBytes, fileName);
				}
				catch(GameCryptography.CouldNotDecryptException) {
					GameData.Tracer.Write("*** CouldNotDecryptException ao tentar ler o conteudo do:" + fileName);
					dataclear = null;
					GameCryptography.mustSaveAgain = true;
				}catch(Exception exx) {
					GameData.Tracer.Write("*** Exception ao tentar ler o conteudo do:" + fileName);
					GameData.Tracer.Write("*** " + exx.Message);
					dataclear = null;
					GameCryptography.mustSaveAgain = true;
				}
				// The decrypted text is turned back into UTF-8 bytes, the same encoding
				// _SaveEncrypt uses to turn the serialized XML into text before encrypting.
				if(dataclear != null)
					datanew = Encoding.UTF8.GetBytes(dataclear);
				if(datanew != null) {
					XmlSerializer serializer = new XmlSerializer(typeof(T)); 
					MemoryStream memoryStream = new MemoryStream(datanew);
					data = (T)serializer.Deserialize(memoryStream);
					memoryStream.Close();
				}else {
					data = new T();
				}
			}else {
				Debug.LogFormat("  (Arquivo NÁO ENCONTRADO!!) {0}", fileName);
				data = new T();
			}
		}
		catch(Exception e) {
			Debug.LogFormat("  ERRO ao abrir o arquivo (encrypt): {0}", fileName);
			Debug.LogFormat(e.Message);
			throw e;
		}
	}

	/// <summary>
	/// Serializes as plain XML; FileMode.Create truncates an existing file. The serializer is built
	/// for T, not for the declared type object of data.
	/// </summary>
	private static void _Save<T>(object data, string fileName) {
		Debug.LogFormat("  SALVANDO o arquivo: {0}", fileName);
		try {
			string filePath = PathCombine(PersistentDataPath, fileName);
			XmlSerializer serializer = new XmlSerializer(typeof(T)); 
			FileStream fileStrem = new FileStream(filePath, FileMode.Create);
			serializer.Serialize(fileStrem, data);
			fileStrem.Close();
			fileStrem.Dispose();
		}
		catch(Exception e) {
			Debug.LogFormat("  ERRO ao SALVAR o arquivo: {0}", fileName);
			Debug.LogFormat(e.Message);
			throw e;
		}
	}

	private static void SaveEncrypt<T>(object data, string fileName) {
		_SaveEncrypt <T> (data, fileName, PersistentDataPath);
	}

	/// <summary>
	/// Serializes to XML in memory, decodes that as UTF-8 text and encrypts it. The file is created
	/// or truncated only when encryption returned at least one byte, so an empty result leaves the
	/// old file intact; any error is logged and rethrown.
	/// </summary>
	private static void _SaveEncrypt<T>(object data, string fileName, string customPath) {
		Debug.LogFormat("  SALVANDO o arquivo (encrypt): {0}", fileName);
		try {
			string filePath = PathCombine(customPath, fileName);
			XmlSerializer serializer = new XmlSerializer(typeof(T));

			MemoryStream memoryStream = new MemoryStream();
			serializer.Serialize(memoryStream, data);
			byte[] buffer = memoryStream.ToArray();
			string din = Encoding.UTF8.GetString(buffer);
			
			byte[] dataout = GameCryptography.Encrypt(din);

			if(dataout.Length > 0) {
				FileStream fileStrem = new FileStream(filePath, FileMode.Create);
				fileStrem.Write(dataout, 0, dataout.Length);
				fileStrem.Close();
				fileStrem.Dispose();
			}
			
		}
		catch(Exception e) {
			Debug.LogFormat("  ERRO ao SALVAR o arquivo(encrypt): {0}", fileName);
			Debug.LogFormat(e.Message);
			throw e;
		}
	}

	/// <summary>
	/// Path to store a file in custom way
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="fileName">File name.</param>
	/// <returns>Full path</returns>
	public static string PathCombine(string path, string fileName) {
        switch(Application.platform) {
			case RuntimePlatform.IPhonePlayer:
                return Path.Combine(path, fileName);
			case RuntimePlatform.WP8Player:
                return path + "/" + fileName;
			case RuntimePlatform.Android:
                return Path.Combine(path, fileName);
			case RuntimePlatform.WindowsEditor:
                return path + "/" + fileName;
			case RuntimePlatform.WindowsPlayer:
				return "C:\\TelleVia\\Data\\" + fileName;
			case RuntimePlatform.TizenPlayer:
                return Path.Combine(path, fileName);
            case RuntimePlatform.OSXWebPlayer:
            case RuntimePlatform.WindowsWebPlayer:
            case RuntimePlatform.WebGLPlayer:
                return path + "/" + fileName;
			default:
				return Path.Combine(path, fileName);
		}
	}
	
	/// <summary>
	/// Android and WP8 use Application.persistentDataPath; the Windows editor appends
	/// "../../../GameData" directly to Application.dataPath with no separator added; every other
	/// platform, iPhone included through default, uses Application.dataPath.
	/// </summary>
	public static string PersistentDataPath {
		get {
			switch(Application.platform) {
				case RuntimePlatform.Android:
					return Application.persistentDataPath;
				case RuntimePlatform.TizenPlayer:
					return Application.dataPath;
				case RuntimePlatform.WP8Player:
					return Application.persistentDataPath;
				case RuntimePlatform.WindowsEditor:
					return Application.dataPath + "../../../GameData";
				case RuntimePlatform.WindowsPlayer:
					return Application.dataPath;
				case RuntimePlatform.WindowsWebPlayer:
					return Application.dataPath;
				default:
					return Application.dataPath;
			}
		}
	}
#endregion
	#endregion
	
	#region DEMO PARA APRESENTACAO DO PLAYER LOJAS
	private static void Demo_SetOneStarForAllLevels() {
	}

    /// <summary>
    /// Generate/sum one star points for all level inside of a Range. 
    /// this method will stop when it does not find a level. So totalLevel must be a number bigger then group levels
    /// </summary>
    private static void Demo_GenerateOneStarFor(GameModule module, int chapterID, string groupID, string levelIni, int levelQuantity) {
		LevelKey lastKey = new LevelKey(module);
		lastKey.chapterID = chapterID;
		lastKey.groupID = groupID;
		lastKey.levelID = levelIni;
		for(int i = 1; i <= levelQuantity; i++) {
			LevelInfo levelInfo = _playerScore.getLevelInfo(lastKey);
			if(levelInfo.getObjectivesCompletedCount() == 0) {
				ObjectiveInfo objInfo = levelInfo.getObjectiveInfo(0);
				if(objInfo == null) {
					objInfo = new ObjectiveInfo(0);
				}
				objInfo.completed = (true);
				objInfo.efficiency = 0f;
				objInfo.quantity = 0;
				objInfo.time = 999f;
				levelInfo.UpdateObjectiveInfo(objInfo);
			}
			
			lastKey = GameRules.Levels.GetNext(lastKey, LevelTypeFiltering.All);
		}
	}
	#endregion

	#region Nested types
	/// <summary>
	/// Carries the file name beside the message so LoadData's trace can say which file failed.
	/// </summary>
	public class GameFileException : Exception {
		public GameFileException(string message, string filename) : base(message) {
			FileName = filename;
		}

		public string FileName { get; private set; }
	}

	public static class Tracer {
		/// <summary>
		/// While DebugMessages is true, every Write also goes to the Unity console, even when file
		/// tracing is inactive.
		/// </summary>
		public static bool Active = false;
		public static bool DebugMessages = true;
		public const string fileName = "wof_trace.txt";
		private static object _objLockTracer = new object();

		/// <summary>
		/// Active in debug builds; in other builds only when the trace file already exists in
		/// PersistentDataPath, so creating that file switches tracing on. A failing check leaves
		/// tracing off.
		/// </summary>
		static Tracer() {
			Debug.LogFormat("Tracer inicializado");
			if(Debug.isDebugBuild) {
				Active = true;
			}
			else {
				string traceFileName = fileName;
				try {
					string tracePath = GameData.PathCombine(GameData.PersistentDataPath, traceFileName);
					Debug.LogFormat("Tracer chegando existencia do {0}", tracePath);
					if(System.IO.File.Exists(tracePath)) {
						Active = true;
						Debug.LogFormat("Tracer Ativado");
					}
				}
				catch(Exception) {
					Active = false;
					Debug.LogFormat("Tracer desativado");
				}
			}
		}

		/// <summary>
		/// Appends one record: a timestamp with milliseconds, the loaded level name and the
		/// message, ended by a single carriage-return byte (13). Its own lock, separate from
		/// GameData's, serializes the appends, and any file write error is swallowed so tracing
		/// does not interrupt the caller.
		/// </summary>
		public static void Write(string developerMsg) {
			if(Active) {
				System.Threading.Monitor.Enter(_objLockTracer);
				try {
					string message = string.Format("{0} - {1}", Application.loadedLevelName, developerMsg);
					string tracePath = GameData.PathCombine(GameData.PersistentDataPath, fileName);
					FileStream fileStream = new FileStream(tracePath, FileMode.Append);
					string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " - ";
					byte[] timestampBytes = getbytearray(timestamp);
					fileStream.Write(timestampBytes, 0, timestampBytes.Length);
					byte[] messageBytes = getbytearray(message);
					// message.Length equals the byte count here because getbytearray produces one
					// byte per char.
					fileStream.Write(messageBytes, 0, message.Length);
					fileStream.Write(new byte[] { 13 }, 0, 1);
					fileStream.Close();
					fileStream.Dispose();
				}
				catch(Exception) {
				}
				finally {
					System.Threading.Monitor.Exit(_objLockTracer);
				}
			}
			if(DebugMessages) {
				string consoleMsg = string.Format("TRACER: {0} - {1}", Application.loadedLevelName, developerMsg);
				Debug.Log(consoleMsg);
			}
		}

		/// <summary>
		/// Keeps only the low 8 bits of each char, one byte per char: U+00E9 becomes 0xE9, while a
		/// char above U+00FF loses its high byte.
		/// </summary>
		private static byte[] getbytearray(string from) {
			byte[] bytes = new byte[from.Length];
			for(int i = 0; i < from.Length; i++) {
				bytes[i] = (byte)from[i];
			}
			return bytes;
		}
	}

	private class Template<Tip> {
		public Template() {
		}
	}

	private class TemplateInt : Template<int> {
		public TemplateInt() {
		}
	}
	#endregion
}

/// <summary>
/// Holds scores for the level being played, keyed by int, together with the level key and info they
/// belong to; a key that was never set reads as -1.
/// </summary>
public class LevelScoreTemp {
    public LevelKey levelKey;
    public LevelInfo levelInfo;
    private Dictionary<int, int> scores = new Dictionary<int, int>();
    private const int DEFAULT_LEVEL_SCORE = -1;

    /// <summary>
    /// Resets the level reference and removes every stored score; GameData.ClearLevelScoreTemp
    /// saves the result.
    /// </summary>
    public void Clear() {
        levelKey = null;
        levelInfo = null;
        scores.Clear();
    }
    
    private int LoadValueForKey(int key) {
        int retVal;
        // A missing key is not an error: it reads as DEFAULT_LEVEL_SCORE.
        if(!scores.TryGetValue(key, out retVal)) {
            retVal = DEFAULT_LEVEL_SCORE;
        }
        return retVal;
    }
    #region  Level Score Temp by key
    /// <summary>
    /// Score in persistent container local device of the entered key
    /// </summary>
    public int ScoreForKey (int key) {
        return LoadValueForKey(key);
    }
    /// <summary>
    /// Set the score in persistent container local device for the entered key
    /// </summary>
    public void SetScoreForKey (int key, int points) {
        // Setting an existing key overwrites its score; there is no check on the points value.
        scores[key] = points;
    }
    #endregion
    #region  Level Score Temp by UID LevelKey
    /// <summary>
    /// Score in persistent container local device for the entered LevelKey
    /// </summary>
    public int ScoreForLevelKey (LevelKey levelKey) {
        // GetUniqueKey turns the level key into the same int key space that ScoreForKey and
        // SetScoreForKey use, so both styles of access share entries.
        return ScoreForKey(levelKey.GetUniqueKey());
    }

    /// <summary>
    /// Set the score in persistent container local device for the entered levelKey
    /// </summary>
    public void SetScoreForLevelKey (LevelKey levelKey, int points) {
        scores[levelKey.GetUniqueKey()] = points;
    }
    #endregion
}
