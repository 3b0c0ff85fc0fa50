/*
 * Replacement for the native OpenCV wrapper (libjaltania_opencv.so) that
 * JALTANIA/src/Lib/OpenCV/OpenCV.cs binds: the functions its public classes reach, written from
 * the C# callers as C exports over Debian's OpenCV 4.6 (core, imgproc, objdetect, imgcodecs).
 * No window can open here, so showImg writes the image to "<window name>.png" in the current
 * folder instead, and Test shows the image file it is given the same way.
 * An OpenCV error must not cross into .NET: each call catches it and prints it on stderr.
 * detect0 writes every rectangle found: the caller's buffer must hold them all.
 */
#include <cstdio>
#include <string>
#include <vector>
#include <opencv2/core.hpp>
#include <opencv2/imgproc.hpp>
#include <opencv2/imgcodecs.hpp>
#include <opencv2/objdetect.hpp>

using namespace cv;
#define TRY(...) try { __VA_ARGS__; } catch (const std::exception &e) { fprintf(stderr, "jaltania_opencv: %s\n", e.what()); }

extern "C" {

const char *jaltaniaOpenCV_core_checkLib() { return getBuildInformation().c_str(); }

void jaltaniaOpenCV_core_showImg(const char *win, Mat *m) { TRY(imwrite(std::string(win) + ".png", *m)) }

void jaltaniaOpenCV_core_flip(Mat *src, Mat *dst, int code) { TRY(flip(*src, *dst, code)) }

void jaltaniaOpenCV_imgProc_cvtColor(Mat *src, Mat *dst, int code, int dstCn) { TRY(cvtColor(*src, *dst, code, dstCn)) }

void jaltaniaOpenCV_imgProc_resize(Mat *src, Mat *dst, const Size *size, int fx, int fy, int interp)
{
	TRY(resize(*src, *dst, *size, fx, fy, interp))
}

Mat *jaltaniaOpenCV_core_Mat_create0() { return new Mat(); }

Mat *jaltaniaOpenCV_core_Mat_create2(int rows, int cols, int type)
{
	TRY(return new Mat(rows, cols, type))
	return nullptr;
}

unsigned char *jaltaniaOpenCV_core_Mat_getData(Mat *m) { return m ? m->data : nullptr; }

void jaltaniaOpenCV_core_Mat_release(Mat *m) { delete m; }

CascadeClassifier *jaltaniaOpenCV_objDetect_CascadeClassifier_create0() { return new CascadeClassifier(); }

CascadeClassifier *jaltaniaOpenCV_objDetect_CascadeClassifier_create1(const char *file)
{
	TRY(return new CascadeClassifier(file))
	return new CascadeClassifier();
}

CascadeClassifier *jaltaniaOpenCV_objDetect_CascadeClassifier_create2(CascadeClassifier *src) { return new CascadeClassifier(*src); }

int jaltaniaOpenCV_objDetect_CascadeClassifier_detect0(CascadeClassifier *cc, Mat *grey, Rect *out, float scale,
	int minNeighbors, int flags, const Size *minSize, const Size *maxSize)
{
	std::vector<Rect> found;
	TRY(cc->detectMultiScale(*grey, found, scale, minNeighbors, flags, *minSize, *maxSize))
	std::copy(found.begin(), found.end(), out);
	return (int)found.size();
}

void jaltaniaOpenCV_objDetect_CascadeClassifier_release(CascadeClassifier *cc) { delete cc; }

void jaltaniaOpenCV_Test(const char *file)
{
	TRY(Mat m = imread(file); jaltaniaOpenCV_core_showImg(file, &m))
}

}
