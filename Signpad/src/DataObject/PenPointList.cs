	/*
	 * Collection of PenPoint samples in capture order, built on CollectionBase with a typed Add,
	 * Remove and indexer.
	 */
	using System.Collections;

	namespace Signpad.DataObject
	{
		public class PenPointList : CollectionBase
		{
			public  void Add( PenPoint value ) 
			{
				InnerList.Add( value );
			}
    
			public  void Remove( PenPoint value ) 
			{
				InnerList.Remove( value );
			}
    
			public PenPoint this[ int index ] 
			{
				get { return( (PenPoint) InnerList[index] ); }
				set { InnerList[index] = value; }
			}
		}
	}
