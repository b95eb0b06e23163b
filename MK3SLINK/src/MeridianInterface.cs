/*
 * Routes calls from outside programs to one of three dialogs: the micro link, the out-of-parlour
 * link and the attention lister. Each call disposes the previous dialog of that kind, builds a new
 * one for the given port and direction, then either shows it modally when pause is true or runs
 * its download or upload directly. Downloaded herds land in cows and attention lists in
 * AttentionList, to be read back through the getters after a call returns true.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace MK3SLINK
{
	/// <summary>
	/// This class is a standard class for IPC control into and out of this dll
	/// for CHSSX and other programs which have a tough time starting VC++ IPC.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	public class MeridianInterface
	{
		public enum IODirection
		{
			Get,
			Send
		}

		public enum IO_OutofParlourDataRequest
		{
			CowData,
			Attentions
		}

		/// <summary>
		/// Each field keeps the last dialog of its kind, so the next call or the finalizer can
		/// dispose it.
		/// </summary>
		private Micro								micro = null;
		private OutOfParlour						outOfParlour = null;
		private oopAttention						oopAttentionLister = null;

		/// <summary>
		/// A failed call leaves these unchanged, so they still hold the results of the last
		/// successful download.
		/// </summary>
		private Cow									cows = null;
		private oopAttention.Attn[]					AttentionList = null;

		public Cow GetCows()
		{
			return cows;
		}

		public oopAttention.Attn[] GetAttnetionList()
		{
			return AttentionList;
		}

		/// <summary>
		/// In both directions a paused call succeeds only when the dialog closes with OK; an
		/// unpaused call returns DownloadData's or UploadData's own result. Only a successful Get
		/// replaces cows.
		/// </summary>
		public bool Micro(string COMPORT, IODirection ioDirection, 
			Cow CowData, int MilkingsPerDay, bool pause)
		{
			if(ioDirection == IODirection.Get)
			{
				if(micro != null)
					micro.Dispose();
				micro = new Micro(COMPORT, MK3SLINK.Micro.SerialDirections.Get, 
					CowData);
				if(pause == true)
				{
					micro.ShowDialog();
					if(micro.DialogResult == DialogResult.OK)
					{
						cows = micro.GetCows();
						return true;
					}
					return false;
				}
				else
					if(micro.DownloadData())
				{
					cows = micro.GetCows();
					return true;
				}
				return false;
			}
			else if(ioDirection == IODirection.Send)
			{
				if(micro != null)
					micro.Dispose();
				micro = new Micro(COMPORT, MK3SLINK.Micro.SerialDirections.Send, 
					CowData);
				if(pause == true)
					return micro.ShowDialog() == DialogResult.OK ? true : false;
				return micro.UploadData();
			}
			// Reached only for a direction value outside Get and Send, such as an integer cast by
			// a COM caller.
			throw (new Exception("Error! Incorrect direction specification"));
		}

		public bool OutOfParlour(string COMPORT, IO_OutofParlourDataRequest requestType,
			IODirection ioDirection, 
			Cow CowData, int MilkingsPerDay, bool pause)
		{
			if(requestType == IO_OutofParlourDataRequest.CowData)
			{

				if(ioDirection == IODirection.Get)
				{
					if(outOfParlour != null)
						outOfParlour.Dispose();
					outOfParlour = new OutOfParlour(COMPORT, MK3SLINK.OutOfParlour.SerialDirections.Get, 
						CowData);
					if(pause == true)
					{
						if(outOfParlour.ShowDialog() == DialogResult.OK)
						{
							cows = outOfParlour.GetCows();
							return true;
						}
						return false;
					}
					else
						if(outOfParlour.DownloadData())
					{
						cows = outOfParlour.GetCows();
						return true;
					}
					return false;
				}
				else if(ioDirection == IODirection.Send)
				{
					if(outOfParlour != null)
						outOfParlour.Dispose();
					outOfParlour = new OutOfParlour(COMPORT, MK3SLINK.OutOfParlour.SerialDirections.Send, 
						CowData);
					if(pause == true)
						return outOfParlour.ShowDialog() == DialogResult.OK ? true : false;
					return outOfParlour.UploadData();
				}
				throw (new Exception("Error! Incorrect direction specification"));
			}
			else if (requestType == IO_OutofParlourDataRequest.Attentions)
			{
				if(oopAttentionLister != null)
					oopAttentionLister.Dispose();
				oopAttentionLister = new oopAttention(COMPORT);
				if(pause == true)
				{
					if(oopAttentionLister.ShowDialog() == DialogResult.OK)
					{
						AttentionList = 
							oopAttentionLister.GetAttentionList();
						return true;
					}
					return false;
				}
				else
					if(oopAttentionLister.DownloadData())
				{
					AttentionList = 
						oopAttentionLister.GetAttentionList();
					return true;
				}
				return false;
			}
			throw (new Exception("Error! Incorrect request specification"));
		}

		/// <summary>
		/// Disposes whichever dialogs were created; fields still null are skipped.
		/// </summary>
		~MeridianInterface()
		{
			if(micro != null)
				micro.Dispose();
			if(oopAttentionLister != null)
				oopAttentionLister.Dispose();
			if(outOfParlour != null)
				outOfParlour.Dispose();
		}
	}
}
