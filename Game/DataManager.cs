/*
 * Holds the character table and the localized string table, both built from the "LogicData/"
 * resource path when Initialize runs. Both properties return null before that.
 */
using UnityEngine;
using PelbeLor.Library;
using PelbeLor.Library.Data;
using PelbeLor.Library.Unity;
using Define;

public class DataManager : TMonoSingleton<DataManager>
{
	MinionStorage m_minionStorage;	
	StringBagStorage m_stringBagStorage;

	public MinionStorage minionStorage { get { return m_minionStorage; } }
	public StringBagStorage stringBagStorage { get { return m_stringBagStorage; } }
	
	public override void Initialize ()
	{
		string path = "LogicData/";
		m_minionStorage = new MinionStorage (path);
		m_stringBagStorage = new StringBagStorage (path);
	}
}
