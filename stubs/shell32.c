/*
 * shell32.dll のスタンドイン (Mono/Linux 用、Windows の shell32.dll ではない)。
 * StatusMangger が呼ぶ SHGetFileInfo だけを持ち、常に 0 (取得失敗) を返す。
 * これで StatusMangger は自身のフォールバック (SystemIcons.Application) を使う。
 * ビルド (src/ESMon2018.csproj) が gcc で libshell32.so にし、ESMon2018.exe の隣に置く。
 */
void *SHGetFileInfo(const char *pszPath, unsigned int dwFileAttributes,
                    void *psfi, unsigned int cbSizeFileInfo, unsigned int uFlags)
{
    return 0;
}
