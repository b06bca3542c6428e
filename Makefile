# Builds the token library (002_part), the program (001_part), the stand-ins (stubs/) and the tests.
XBUILD = xbuild /nologo /verbosity:quiet /p:Configuration=Release
NUNIT = /usr/lib/cli/nunit.framework-2.6.3
SOFTHSM_UTIL = softhsm2-util
TOKEN_DIR = $(CURDIR)/token
export SOFTHSM2_CONF = $(TOKEN_DIR)/softhsm2.conf
export TOKEN_REMOVED_FILE = $(TOKEN_DIR)/removed
export LD_LIBRARY_PATH := $(CURDIR)/build:$(LD_LIBRARY_PATH)

.PHONY: all test run clean

all: build/TokenManager.exe build/libtokenmodule.so build/libCryptUI.so

build/TokenManager.exe: $(wildcard 001_part/src/*) $(wildcard 002_part/src/*) 001_part/TokenManager.csproj 002_part/TokenLibrary.csproj
	$(XBUILD) 001_part/TokenManager.csproj

build/libtokenmodule.so: stubs/token_module.c
	@mkdir -p build
	gcc -shared -fPIC -O2 -Wall -I/usr/include/p11-kit-1 -o $@ $< -ldl -lpthread

build/libCryptUI.so: stubs/cryptui.c
	@mkdir -p build
	gcc -shared -fPIC -O2 -Wall -o $@ $<

build/Tests.dll: all $(wildcard tests/*.cs)
	mcs -target:library -out:$@ -r:build/TokenManager.exe -r:build/TokenLibrary.dll \
	    -r:System.Windows.Forms -r:System.Drawing -r:$(NUNIT)/nunit.framework.dll tests/*.cs

# The tests get a home folder of their own, emptied first, so that no dialog state from an earlier run is read.
test: build/Tests.dll
	rm -rf build/home && mkdir -p build/home
	HOME=$(CURDIR)/build/home xvfb-run -a nunit-console -nologo -noshadow -noresult build/Tests.dll

$(TOKEN_DIR)/softhsm2.conf:
	mkdir -p $(TOKEN_DIR)/tokens
	printf 'directories.tokendir = %s/tokens\nobjectstore.backend = file\n' $(TOKEN_DIR) > $@
	$(SOFTHSM_UTIL) --init-token --free --label "Demo token" --so-pin 87654321 --pin 1234

run: all $(TOKEN_DIR)/softhsm2.conf
	mono build/TokenManager.exe

clean:
	rm -rf build
