/*
 * Serializable set of permission flags for projects, documents, albums, photos, annotations,
 * hyperlinks, moves and measurements. Each flag is a public Boolean property over a private
 * Boolean? field. The getter turns null into false, and the setter always stores a concrete true
 * or false, so a field can be null only until its property is first assigned. Reading a property
 * therefore cannot distinguish an unset flag from one set to false, although the private fields
 * keep that difference for field-based serialization. EncryptedShareProjectWrite is the only
 * member with other logic: it derives a string from ShareProjectWrite when no string has been
 * assigned.
 */
using System;
using JaldeRio.WebApi.sdk.Common;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class RENTANOPermission
    {
        #region ProjectPermissionFields
        /// <summary>
        /// This backing field stays null until ShareProjectRead is assigned, and null reads as
        /// false.
        /// </summary>
        private Boolean? shareProjectRead;
        public Boolean ShareProjectRead
        {
            // HasValue && Value gives the same result as GetValueOrDefault(): null gives false,
            // false gives false, and true gives true. Every getter in this class follows this
            // pattern.
            get { return shareProjectRead.HasValue && shareProjectRead.Value; }
            // Assigning a Boolean wraps it in the nullable field, so this property can never set
            // the field back to null.
            set { shareProjectRead = value; }
        }
        /// <summary>
        /// This field also feeds EncryptedShareProjectWrite, so assigning ShareProjectWrite changes
        /// that getter's derived result whenever no encrypted string has been assigned.
        /// </summary>
        private Boolean? shareProjectWrite;
        public Boolean ShareProjectWrite
        {
            get { return shareProjectWrite.HasValue && shareProjectWrite.Value; }
            set { shareProjectWrite = value; }
        }
        /// <summary>
        /// Holds an explicitly assigned string. When it is null or empty, the getter computes a
        /// value instead.
        /// </summary>
        private string _EncryptedShareProjectWrite;
        public string EncryptedShareProjectWrite
        {
            get {
                // An assigned non-empty string always takes precedence, even if ShareProjectWrite
                // changes afterwards. The derived value is not cached, so Encript runs again on
                // every read until a string is assigned.
                if (string.IsNullOrEmpty(_EncryptedShareProjectWrite))
                {
                    // Applies the same null-as-false rule as ShareProjectWrite, then
                    // Boolean.ToString produces "True" or "False", and the Encript string
                    // extension is applied to that text. For example, an unset flag yields
                    // "False".Encript().
                    return (shareProjectWrite.HasValue && shareProjectWrite.Value).ToString().Encript();
                }
                return _EncryptedShareProjectWrite; 
            }
            // Assigning null or an empty string brings back the computed value on the next read.
            set { _EncryptedShareProjectWrite = value; }
        }
        /// <summary>
        /// The Self and All history flags are separate fields, so setting one never changes the
        /// other.
        /// </summary>
        private Boolean? shareProjectHistorySelf;
        public Boolean ShareProjectHistorySelf
        {
            get { return shareProjectHistorySelf.HasValue && shareProjectHistorySelf.Value; }
            set { shareProjectHistorySelf = value; }
        }
        private Boolean? shareProjectHistoryAll;
        public Boolean ShareProjectHistoryAll
        {
            get { return shareProjectHistoryAll.HasValue && shareProjectHistoryAll.Value; }
            set { shareProjectHistoryAll = value; }
        }
        /// <summary>
        /// The document flags start here. Each is a separate field with no link to the project
        /// flags above, so ShareProjectRead being true does not make ReadDocument true.
        /// </summary>
        private Boolean? readDocument;
        public Boolean ReadDocument
        {
            get { return readDocument.HasValue && readDocument.Value; }
            set { readDocument = value; }
        }
        /// <summary>
        /// ShareDocument and SendDocument are distinct flags, and granting one leaves the other
        /// false until it is set.
        /// </summary>
        private Boolean? shareDocument;
        public Boolean ShareDocument
        {
            get { return shareDocument.HasValue && shareDocument.Value; }
            set { shareDocument = value; }
        }
        private Boolean? sendDocument;
        public Boolean SendDocument
        {
            get { return sendDocument.HasValue && sendDocument.Value; }
            set { sendDocument = value; }
        }
        private Boolean? createDocumentShortcut;
        public Boolean CreateDocumentShortcut
        {
            get { return createDocumentShortcut.HasValue && createDocumentShortcut.Value; }
            set { createDocumentShortcut= value; }
        }
        private Boolean? downloadDocument;
        public Boolean DownloadDocument
        {
            get { return downloadDocument.HasValue && downloadDocument.Value; }
            set { downloadDocument= value; }
        }
        private Boolean? exportDocument;
        public Boolean ExportDocument
        {
            get { return exportDocument.HasValue && exportDocument.Value; }
            set { exportDocument= value; }
        }
        private Boolean? orderPrintDocument;
        public Boolean OrderPrintDocument
        {
            get { return orderPrintDocument.HasValue && orderPrintDocument.Value; }
            set { orderPrintDocument= value; }
        }
        private Boolean? createDocument;
        public Boolean CreateDocument
        {
            get { return createDocument.HasValue && createDocument.Value; }
            set { createDocument= value; }
        }
        /// <summary>
        /// UpdateDocumentSelf and UpdateDocumentAll are stored separately, and the class never
        /// derives Self from All, so a check on one says nothing about the other.
        /// </summary>
        private Boolean? updateDocumentSelf;
        public Boolean UpdateDocumentSelf
        {
            get { return updateDocumentSelf.HasValue && updateDocumentSelf.Value; }
            set { updateDocumentSelf= value; }
        }
        private Boolean? updateDocumentAll;
        public Boolean UpdateDocumentAll
        {
            get { return updateDocumentAll.HasValue && updateDocumentAll.Value; }
            set { updateDocumentAll= value; }
        }
        /// <summary>
        /// The delete pair follows the same rule: DeleteDocumentAll being true leaves
        /// DeleteDocumentSelf false unless it is also set.
        /// </summary>
        private Boolean? deleteDocumentSelf;
        public Boolean DeleteDocumentSelf
        {
            get { return deleteDocumentSelf.HasValue && deleteDocumentSelf.Value; }
            set { deleteDocumentSelf= value; }
        }
        private Boolean? deleteDocumentAll;
        public Boolean DeleteDocumentAll
        {
            get { return deleteDocumentAll.HasValue && deleteDocumentAll.Value; }
            set { deleteDocumentAll= value; }
        }
        private Boolean? publishSelf;
        public Boolean PublishSelf
        {
            get { return publishSelf.HasValue && publishSelf.Value; }
            set { publishSelf= value; }
        }
        private Boolean? publishAll;
        public Boolean PublishAll
        {
            get { return publishAll.HasValue && publishAll.Value; }
            set { publishAll = value; }
        }

        /// <summary>
        /// DocumentRevisionHistroy uses this spelling in both the field and the property name, so
        /// any code or serialized data that names it must match that spelling.
        /// </summary>
        private Boolean? documentRevisionHistroy;
        public Boolean DocumentRevisionHistroy
        {
            get { return documentRevisionHistroy.HasValue && documentRevisionHistroy.Value; }
            set { documentRevisionHistroy = value; }
        }

        private Boolean? shareDocumentHistorySelf;
        public Boolean ShareDocumentHistorySelf
        {
            get { return shareDocumentHistorySelf.HasValue && shareDocumentHistorySelf.Value; }
            set { shareDocumentHistorySelf = value; }
        }
        private Boolean? shareDocumentHistoryAll;
        public Boolean ShareDocumentHistoryAll
        {
            get { return shareDocumentHistoryAll.HasValue && shareDocumentHistoryAll.Value; }
            set { shareDocumentHistoryAll = value; }
        }
        /// <summary>
        /// ViewProjectActivity closes the project region, and like every flag here it reads false
        /// on a new instance.
        /// </summary>
        private Boolean? viewProjectActivity;
        public Boolean ViewProjectActivity
        {
            get { return viewProjectActivity.HasValue && viewProjectActivity.Value; }
            set { viewProjectActivity = value; }
        }
        #endregion ProjectPermissionFields
        
        #region AlbumPermissionFileds

        /// <summary>
        /// The album flags begin here and are independent of the photo flags that follow, so
        /// CreateAlbum being true does not imply CreatePhoto or ViewAlbum.
        /// </summary>
        private Boolean? createAlbum;
        public Boolean CreateAlbum
        {
            get { return createAlbum.HasValue && createAlbum.Value; }
            set { createAlbum= value; }
        }
        private Boolean? downloadAlbum;
        public Boolean DownloadAlbum
        {
            get { return downloadAlbum.HasValue && downloadAlbum.Value; }
            set { downloadAlbum= value; }
        }
        /// <summary>
        /// SendLinkAlbum is a separate flag from DownloadAlbum, so granting one leaves the other
        /// false until it is set.
        /// </summary>
        private Boolean? sendLinkAlbum;
        public Boolean SendLinkAlbum
        {
            get { return sendLinkAlbum.HasValue && sendLinkAlbum.Value; }
            set { sendLinkAlbum = value; }
        }
        private Boolean? updateAlbumSelf;
        public Boolean UpdateAlbumSelf
        {
            get { return updateAlbumSelf.HasValue && updateAlbumSelf.Value; }
            set { updateAlbumSelf= value; }
        }
        private Boolean? updateAlbumAll;
        public Boolean UpdateAlbumAll
        {
            get { return updateAlbumAll.HasValue && updateAlbumAll.Value; }
            set { updateAlbumAll= value; }
        }
        private Boolean? deleteAlbumSelf;
        public Boolean DeleteAlbumSelf
        {
            get { return deleteAlbumSelf.HasValue && deleteAlbumSelf.Value; }
            set { deleteAlbumSelf= value; }
        }
        private Boolean? deleteAlbumAll;
        public Boolean DeleteAlbumAll
        {
            get { return deleteAlbumAll.HasValue && deleteAlbumAll.Value; }
            set { deleteAlbumAll= value; }
        }
        /// <summary>
        /// No other album flag implies ViewAlbum, so a caller that sets only UpdateAlbumAll still
        /// reads ViewAlbum as false.
        /// </summary>
        private Boolean? viewAlbum;
        public Boolean ViewAlbum
        {
            get { return viewAlbum.HasValue && viewAlbum.Value; }
            set { viewAlbum= value; }
        }
        #endregion AlbumPermissionFileds

        #region PhotoPermissionFields;
        /// <summary>
        /// The photo flags mirror the album flags one for one but live in their own fields, so
        /// album rights and photo rights must be set separately.
        /// </summary>
        private Boolean? createPhoto;
        public Boolean CreatePhoto
        {
            get { return createPhoto.HasValue && createPhoto.Value; }
            set { createPhoto= value; }
        }
        private Boolean? downloadPhoto;
        public Boolean DownloadPhoto
        {
            get { return downloadPhoto.HasValue && downloadPhoto.Value; }
            set { downloadPhoto= value; }
        }
        private Boolean? sendLinkPhoto;
        public Boolean SendLinkPhoto
        {
            get { return sendLinkPhoto.HasValue && sendLinkPhoto.Value; }
            set { sendLinkPhoto= value; }
        }
        private Boolean? updatePhotoSelf;
        public Boolean UpdatePhotoSelf
        {
            get { return updatePhotoSelf.HasValue && updatePhotoSelf.Value; }
            set { updatePhotoSelf= value; }
        }
        private Boolean? updatePhotoAll;
        public Boolean UpdatePhotoAll
        {
            get { return updatePhotoAll.HasValue && updatePhotoAll.Value; }
            set { updatePhotoAll= value; }
        }
        /// <summary>
        /// DeletePhotoSelf and DeletePhotoAll are two separate fields, and neither is computed from
        /// the other.
        /// </summary>
        private Boolean? deletePhotoSelf;
        public Boolean DeletePhotoSelf
        {
            get { return deletePhotoSelf.HasValue && deletePhotoSelf.Value; }
            set { deletePhotoSelf= value; }
        }
        private Boolean? deletePhotoAll;
        public Boolean DeletePhotoAll
        {
            get { return deletePhotoAll.HasValue && deletePhotoAll.Value; }
            set { deletePhotoAll= value; }
        }
        private Boolean? viewPhoto;
        public Boolean ViewPhoto
        {
            get { return viewPhoto.HasValue && viewPhoto.Value; }
            set { viewPhoto= value; }
        }
        #endregion PhotoPermissionFileds

        #region PhotoAnnotaionPermissionFields;
        /// <summary>
        /// The photo-annotation flags combine update and delete into single UpdateDelete fields,
        /// unlike the punch and RFI regions below, which keep update and delete as separate flags.
        /// </summary>
        private Boolean? createPhotoAnnotation;
        public Boolean CreatePhotoAnnotation
        {
            get { return createPhotoAnnotation.HasValue && createPhotoAnnotation.Value; }
            set { createPhotoAnnotation= value; }
        }
        private Boolean? updateDeletePhotoAnnotSelf;
        public Boolean UpdateDeletePhotoAnnotSelf
        {
            get { return updateDeletePhotoAnnotSelf.HasValue && updateDeletePhotoAnnotSelf.Value; }
            set { updateDeletePhotoAnnotSelf= value; }
        }
        private Boolean? updateDeletePhotoAnnotAll;
        public Boolean UpdateDeletePhotoAnnotAll
        {
            get { return updateDeletePhotoAnnotAll.HasValue && updateDeletePhotoAnnotAll.Value; }
            set { updateDeletePhotoAnnotAll= value; }
        }
        #endregion PhotoAnnotaionPermissionFileds;

        #region PunchAnnotationPermissionFields;

        /// <summary>
        /// The punch-annotation flags are create, separate update and delete Self/All pairs, and
        /// view, each an independent nullable field.
        /// </summary>
        private Boolean? createPunchAnnotation;
        public Boolean CreatePunchAnnotation
        {
            get { return createPunchAnnotation.HasValue && createPunchAnnotation.Value; }
            set { createPunchAnnotation = value; }
        }
        private Boolean? updatePunchAnnotSelf;
        public Boolean UpdatePunchAnnotSelf
        {
            get { return updatePunchAnnotSelf.HasValue && updatePunchAnnotSelf.Value; }
            set { updatePunchAnnotSelf = value; }
        }
        private Boolean? updatePunchAnnotAll;
        public Boolean UpdatePunchAnnotAll
        {
            get { return updatePunchAnnotAll.HasValue && updatePunchAnnotAll.Value; }
            set { updatePunchAnnotAll = value; }
        }
        private Boolean? deletePunchAnnotSelf;
        public Boolean DeletePunchAnnotSelf
        {
            get { return deletePunchAnnotSelf.HasValue && deletePunchAnnotSelf.Value; }
            set { deletePunchAnnotSelf = value; }
        }
        private Boolean? deletePunchAnnotAll;
        public Boolean DeletePunchAnnotAll
        {
            get { return deletePunchAnnotAll.HasValue && deletePunchAnnotAll.Value; }
            set { deletePunchAnnotAll = value; }
        }
        /// <summary>
        /// ViewPunchAnnotation is not set by any create, update or delete flag in this region.
        /// </summary>
        private Boolean? viewPunchAnnotation;
        public Boolean ViewPunchAnnotation
        {
            get { return viewPunchAnnotation.HasValue && viewPunchAnnotation.Value; }
            set { viewPunchAnnotation = value; }
        }
        #endregion PunchAnnotationPermissionFileds;

        #region RFIAnnotationPermissionFields;

        /// <summary>
        /// The RFI-annotation flags repeat the punch layout exactly but use their own fields, so
        /// punch rights never carry over to RFI.
        /// </summary>
        private Boolean? createRFIAnnotation;
        public Boolean CreateRFIAnnotation
        {
            get { return createRFIAnnotation.HasValue && createRFIAnnotation.Value; }
            set { createRFIAnnotation= value; }
        }
        private Boolean? updateRFIAnnotSelf;
        public Boolean UpdateRFIAnnotSelf
        {
            get { return updateRFIAnnotSelf.HasValue && updateRFIAnnotSelf.Value; }
            set { updateRFIAnnotSelf= value; }
        }
        private Boolean? updateRFIAnnotAll;
        public Boolean UpdateRFIAnnotAll
        {
            get { return updateRFIAnnotAll.HasValue && updateRFIAnnotAll.Value; }
            set { updateRFIAnnotAll= value; }
        }
        private Boolean? deleteRFIAnnotSelf;
        public Boolean DeleteRFIAnnotSelf
        {
            get { return deleteRFIAnnotSelf.HasValue && deleteRFIAnnotSelf.Value; }
            set { deleteRFIAnnotSelf= value; }
        }
        private Boolean? deleteRFIAnnotAll;
        public Boolean DeleteRFIAnnotAll
        {
            get { return deleteRFIAnnotAll.HasValue && deleteRFIAnnotAll.Value; }
            set { deleteRFIAnnotAll= value; }
        }
        private Boolean? viewRFIAnnotation;
        public Boolean ViewRFIAnnotation
        {
            get { return viewRFIAnnotation.HasValue && viewRFIAnnotation.Value; }
            set { viewRFIAnnotation= value; }
        }
        #endregion RFIAnnotationPermissionFileds;

        #region Hyperlink
        /// <summary>
        /// CreateHyperlink and ViewHyperlink are independent, so the create flag does not imply the
        /// view flag.
        /// </summary>
        private Boolean? createHyperlink;
        public Boolean CreateHyperlink
        {
            get { return createHyperlink.HasValue && createHyperlink.Value; }
            set { createHyperlink = value; }
        }
        private Boolean? viewHyperlink;
        public Boolean ViewHyperlink
        {
            get { return viewHyperlink.HasValue && viewHyperlink.Value; }
            set { viewHyperlink = value; }
        }
        #endregion

        #region Drag N Drop
        /// <summary>
        /// MoveFolder and MoveDocument are separate fields, so allowing folder moves does not allow
        /// document moves.
        /// </summary>
        private Boolean? moveFolder;
        public Boolean MoveFolder
        {
            get { return moveFolder.HasValue && moveFolder.Value; }
            set { moveFolder = value; }
        }
        private Boolean? moveDocument;
        public Boolean MoveDocument
        {
            get { return moveDocument.HasValue && moveDocument.Value; }
            set { moveDocument = value; }
        }
        #endregion

        #region Measurement
        /// <summary>
        /// The measurement flags follow the same null-as-false pattern, so a caller that never
        /// assigns them reads both as false.
        /// </summary>
        private Boolean? createMeasurement;
        public Boolean CreateMeasurement
        {
            get { return createMeasurement.HasValue && createMeasurement.Value; }
            set { createMeasurement = value; }
        }
        private Boolean? viewMeasurement;
        public Boolean ViewMeasurement
        {
            get { return viewMeasurement.HasValue && viewMeasurement.Value; }
            set { viewMeasurement = value; }
        }
        #endregion
    }
}
