<?xml version="1.0" encoding="utf-8"?>
<!-- Release notes page of ReleaseNotesDialog: the serialized List<UpdateInfo> as one section per version. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:template match="/">
    <html>
      <body style="font-family: Verdana, Arial, sans-serif; font-size: 11px">
        <xsl:if test="not(//UpdateInfo)"><p>No release notes.</p></xsl:if>
        <xsl:for-each select="//UpdateInfo">
          <h3>Version <xsl:value-of select="Version"/></h3>
          <pre style="white-space: pre-wrap"><xsl:value-of select="ReleaseNotes"/></pre>
        </xsl:for-each>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
