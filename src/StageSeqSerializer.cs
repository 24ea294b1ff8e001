/*
 * Reads and writes a StageSeqData as XML. The document is a stageseq root holding a header, a
 * heightfield element with two bytes per grid in base64, and an objects list. The target must be
 * set through stageSeqData before any read or write, and a read clears it first, then fills its
 * arrays in place. path names the resource or file used by the parameterless read and write.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;
using System.IO;

public partial class StageSeqSerializer
{
	private StageSeqData _stageSeqData;
	/// <summary>
	/// Scratch space for two bytes per grid across the full buffer, reused by every read and write.
	/// </summary>
	private byte[] _heightFieldBuffer;
	
	private XmlWriterSettings _writerSettings = new XmlWriterSettings();
	private XmlReaderSettings _readerSettings = new XmlReaderSettings();
	
	private string _path = string.Empty;
	
	public StageSeqSerializer()
	{
		_writerSettings.Indent = true;
		_writerSettings.IndentChars = "\t";
		// UTF-8 without a byte order mark.
		_writerSettings.Encoding = new System.Text.UTF8Encoding(false);
		
		_readerSettings.IgnoreComments = true;
		_readerSettings.IgnoreWhitespace = true;
		
		_heightFieldBuffer = new byte[StageSeqData.bufferLength * 2];
	}
	
	#region read write
	public bool ReadFromResource()
	{
		// Here path is a Resources path rather than a file path.
		TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
		if ( asset == null ) return false;
		
		ReadFromTextAsset(asset);
		return true;
	}
	
	public bool ReadFromTextAsset(TextAsset asset)
	{
		using ( StringReader reader = new StringReader(asset.text) )
		{
			using ( XmlReader xmlReader = XmlReader.Create(reader, _readerSettings) )
			{
				Read(xmlReader);
			}
		}
		return true;
	}
	
	public void Read()
	{
		using ( FileStream stream = new FileStream(path, FileMode.Open) )
		{
			using ( XmlReader xmlReader = XmlReader.Create(stream, _readerSettings) )
			{
				Read(xmlReader);
			}
		}
	}
	
	public void Read(XmlReader xmlReader)
	{
		// Clearing first resets the header values it covers and zeroes all heights and commands,
		// so elements missing from the XML leave those defaults.
		_stageSeqData.Clear(0);
		// Each pass expects one complete stageseq element; after the root's end tag, the next Read
		// reaches the end of the document and stops the loop.
		while ( xmlReader.Read() )
		{
			xmlReader.ReadStartElement("stageseq");
			ReadHeader(xmlReader);
			ReadHeightField(xmlReader);
			ReadObjects(xmlReader);
			xmlReader.ReadEndElement();
		}
	}

	/// <summary>
	/// Returns defaultValue when the element is absent or its content does not parse.
	/// </summary>
	public int ReadElementAsInt(XmlReader xmlReader, string tagName, int defaultValue)
	{
		int returnValue = defaultValue;
		
		if ( xmlReader.IsStartElement(tagName) )
		{
			try
			{
				returnValue = xmlReader.ReadElementContentAsInt();
			}
			catch(Exception)
			{
			}
		}
		return returnValue;
	}
	public float ReadElementAsFloat(XmlReader xmlReader, string tagName, float defaultValue)
	{
		float returnValue = defaultValue;
		
		if ( xmlReader.IsStartElement(tagName) )
		{
			try
			{
				returnValue = xmlReader.ReadElementContentAsFloat();
			}
			catch(Exception)
			{
			}
		}
		return returnValue;
	}
			
	private void ReadHeader(XmlReader xmlReader)
	{
		xmlReader.ReadStartElement("header");
		
		if ( xmlReader.IsStartElement("background") )
		{
			// world is required when background exists; a missing attribute makes int.Parse throw.
			_stageSeqData.worldIndex = int.Parse(xmlReader.GetAttribute("world"));
			xmlReader.ReadStartElement("background");
		}
		else
		{
			_stageSeqData.worldIndex = 1;
		}
		
		_stageSeqData.timeScale = ReadElementAsFloat(xmlReader, "timescale", 1f);
		_stageSeqData.scrollScale = ReadElementAsFloat(xmlReader, "scrollscale", 1f);
		// Defaults to the full buffer, and also caps how many bytes are read from the height field
		// below.
		_stageSeqData.dataLength = ReadElementAsInt(xmlReader, "datalength", StageSeqData.bufferLength);
		
		if ( xmlReader.IsStartElement("heightBias") )
		{
			_stageSeqData.heightBiasEnabled = true;
			_stageSeqData.heightBiasMin = int.Parse(xmlReader.GetAttribute("min"));
			_stageSeqData.heightBiasMax = int.Parse(xmlReader.GetAttribute("max"));
			xmlReader.ReadStartElement("heightBias");
		}
		else
		{
			_stageSeqData.heightBiasEnabled = false;
			_stageSeqData.heightBiasMin = 0;
			_stageSeqData.heightBiasMax = 0;
		}
		
		// A text node left before the header end tag is read as an integer and discarded.
		if ( xmlReader.NodeType==XmlNodeType.Text )
		{
			xmlReader.ReadContentAsInt();
		}
		
		xmlReader.ReadEndElement();
	}
	
	private void ReadHeightField(XmlReader xmlReader)
	{
		try
		{
			xmlReader.ReadStartElement("heightfield");
			// Reads up to dataLength*2 bytes, then sets dataLength from what was actually read, so
			// a shorter field shrinks it; e.g. 600 bytes give 300 grids.
			int readByte = xmlReader.ReadContentAsBase64(_heightFieldBuffer, 0, _stageSeqData.dataLength*2);
			_stageSeqData.dataLength = readByte/2;
			// Drains any base64 beyond the requested bytes so that ReadEndElement finds the end
			// tag.
			ReadEndOfBase64(xmlReader);
			// Converts byte pairs into the data's height array in place.
			BitArrayConverter.ByteToUInt16(_heightFieldBuffer, 0, _stageSeqData.heightField, 0, _stageSeqData.dataLength);
			xmlReader.ReadEndElement();
		}
		catch(XmlException)
		{
			Debug.Log("the heightfield element does not exist.");
		}
	}
	
	private void ReadEndOfBase64(XmlReader xmlReader)
	{
		byte[] buffer = new byte[128];
		while ( xmlReader.ReadContentAsBase64(buffer, 0, 128)!=0 ) ;
	}
	
	private void ReadObjects(XmlReader xmlReader)
	{
		try
		{
			// clear commands
			SortedList<int, StageObjectCommand> commandList = _stageSeqData.objectCommandList;
			// The commands and the goal grid are reset even when no objects element follows.
			commandList.Clear();
			_stageSeqData.gridToGoal = 0;
			
			if ( xmlReader.IsStartElement("objects") )
			{
				if ( !xmlReader.IsEmptyElement )
				{
					xmlReader.ReadStartElement("objects");
					while ( true )
					{
						if ( xmlReader.IsStartElement("object") )
						{
							StageObjectCommand command = new StageObjectCommand();
							// Unknown type names become StageObjectType.None; missing grid or
							// param attributes make int.Parse throw.
							command.type = (int)ObjectTypeStringToEnum(xmlReader.GetAttribute("type"));
							command.grid = int.Parse(xmlReader.GetAttribute("grid"));
							command.param0 = int.Parse(xmlReader.GetAttribute("param0"));
							command.param1 = int.Parse(xmlReader.GetAttribute("param1"));
							commandList.Add(command.grid, command);
							if ( command.type==(int)StageObjectType.Goal )
							{
								// When several goals are present, the last one read sets
								// gridToGoal.
								_stageSeqData.gridToGoal = command.grid;
							}
							xmlReader.ReadStartElement("object");
						}
						else
						{
							break;
						}
					}
					xmlReader.ReadEndElement();
				}
				else
				{
					// An empty objects element has no end tag, so ReadStartElement alone consumes
					// it.
					xmlReader.ReadStartElement("objects");
				}
			}
		}
		catch (XmlException)
		{
			Debug.Log("the objects element does not exist.");
		}
	}
	
	public void Write()
	{
		using ( FileStream stream = File.Create(_path) )
		{
			using ( XmlWriter writer = XmlWriter.Create(stream, _writerSettings) )
			{
				Write(writer);
			}
		}
	}

	/// <summary>
	/// Writes the elements in the same order that Read expects them.
	/// </summary>
	private void Write(XmlWriter xmlWriter)
	{
		xmlWriter.WriteStartDocument();
		xmlWriter.WriteStartElement("stageseq");
		
		WriteHeader(xmlWriter);
		WriteHeightField(xmlWriter);
		WriteObjects(xmlWriter);
		
		xmlWriter.WriteEndElement();
		xmlWriter.WriteEndDocument();
	}
	
	private void WriteHeader(XmlWriter xmlWriter)
	{
		xmlWriter.WriteStartElement("header");
		
		xmlWriter.WriteStartElement("background");
		// The background element is always written, so a round trip keeps the world index instead
		// of falling back to 1.
		xmlWriter.WriteAttributeString("world", _stageSeqData.worldIndex.ToString());
		xmlWriter.WriteEndElement();
		
		// The floats are written in the invariant format that XmlReader parses them back with.
		xmlWriter.WriteElementString("timescale", _stageSeqData.timeScale.ToString(System.Globalization.CultureInfo.InvariantCulture));
		xmlWriter.WriteElementString("scrollscale", _stageSeqData.scrollScale.ToString(System.Globalization.CultureInfo.InvariantCulture));
		xmlWriter.WriteElementString("datalength", _stageSeqData.dataLength.ToString());
		
		// Written only when enabled, matching ReadHeader's fallback to disabled with zero bounds.
		if ( _stageSeqData.heightBiasEnabled )
		{
			xmlWriter.WriteStartElement("heightBias");
			xmlWriter.WriteAttributeString("min", _stageSeqData.heightBiasMin.ToString());
			xmlWriter.WriteAttributeString("max", _stageSeqData.heightBiasMax.ToString());
			xmlWriter.WriteEndElement();
		}
		
		xmlWriter.WriteEndElement();
	}
	
	private void WriteHeightField(XmlWriter xmlWriter)
	{
		xmlWriter.WriteStartElement("heightfield");

		// The whole buffer is converted, but only dataLength*2 bytes are written.
		BitArrayConverter.UInt16ToByte(_stageSeqData.heightField, 0, _heightFieldBuffer, 0, StageSeqData.bufferLength);
		xmlWriter.WriteBase64(_heightFieldBuffer, 0, _stageSeqData.dataLength*2);		
		
		xmlWriter.WriteEndElement();
	}
	
	private void WriteObjects(XmlWriter xmlWriter)
	{
		xmlWriter.WriteStartElement("objects");
		foreach ( StageObjectCommand command in _stageSeqData.objectCommandList.Values )
		{
			xmlWriter.WriteStartElement("object");
			xmlWriter.WriteAttributeString("type", ObjectTypeEnumToString((StageObjectType)command.type));
			xmlWriter.WriteAttributeString("grid", command.grid.ToString());
			xmlWriter.WriteAttributeString("param0", command.param0.ToString());
			xmlWriter.WriteAttributeString("param1", command.param1.ToString());
			xmlWriter.WriteEndElement();
		}
		xmlWriter.WriteEndElement();
	}
	
	/// <summary>
	/// Maps each type to the name ObjectTypeStringToEnum reads back; an unmapped type is written as
	/// an empty string, which reads back as None.
	/// </summary>
	private string ObjectTypeEnumToString(StageObjectType type)
	{
		switch ( type )
		{
			case StageObjectType.Goal:
				return "goal";
			case StageObjectType.Comment:
				return "comment";
			case StageObjectType.Spring:
				return "spring";
			case StageObjectType.Rock:
				return "rock";
			case StageObjectType.Rival:
				return "rival";
			case StageObjectType.Bomb:
				return "bomb";
			case StageObjectType.Wind:
				return "wind";
			case StageObjectType.Swamp:
				return "swamp";
			case StageObjectType.Tutorial:
				return "tutorial";
			case StageObjectType.StyleRing:
	            return "stylering";
	        case StageObjectType.DragonRing:
	            return "dragonring";
	        case StageObjectType.Ghoul:
	            return "ghoul";
	        case StageObjectType.LargeRock:
	            return "largerock";
		}
		
		return string.Empty;
	}	
	
	private StageObjectType ObjectTypeStringToEnum(string type)
	{
		switch ( type )
		{
			case "goal":
				return StageObjectType.Goal;
			case "comment":
				return StageObjectType.Comment;
			case "spring":
				return StageObjectType.Spring;
			case "rock":
				return StageObjectType.Rock;
			case "rival":
				return StageObjectType.Rival;
			case "bomb":
				return StageObjectType.Bomb;
			case "wind":
				return StageObjectType.Wind;
			case "swamp":
				return StageObjectType.Swamp;
			case "tutorial":
				return StageObjectType.Tutorial;
            case "stylering":
                return StageObjectType.StyleRing;
            case "dragonring":
                return StageObjectType.DragonRing;
            case "ghoul":
                return StageObjectType.Ghoul;
            case "largerock":
                return StageObjectType.LargeRock;
		}
		return StageObjectType.None;
	}
	
	#endregion
	
	public StageSeqData stageSeqData{ get { return _stageSeqData; } set { _stageSeqData = value; } }
	public string path{ get{ return _path; } set { _path = value; } }
}
